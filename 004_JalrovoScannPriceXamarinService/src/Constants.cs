/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using Jalrovo.ScannPriceXamarin.Model;

namespace Jalrovo.ScannPriceXamarin.Service
{
    public class Constants
    {
        public Constants()
        {
        }
    }
}
