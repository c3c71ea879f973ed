// Stand-in for the Estimote Android SDK binding (EstimoteSdk): the beacon type the Android head
// names (it uses none of its members).
namespace EstimoteSdk
{
    /// <summary>A beacon the SDK found.</summary>
    public class Beacon
    {
    }
}
