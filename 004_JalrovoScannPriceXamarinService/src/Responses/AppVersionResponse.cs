/*
 * Response envelope whose Result holds a Model.AppVersionInfo; it adds no members.
 */
namespace Jalrovo.ScannPriceXamarin.Service.Responses
{
    public class AppVersionResponse : ApiResponse<Model.AppVersionInfo>
    {
    }
}
