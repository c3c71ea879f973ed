using System;

namespace Jalrovo.ScannPriceXamarin.Mobile.Pages
{
    /// <summary>
    /// One entry of the side menu: the page it opens.
    /// </summary>
    public class MenuItem
    {
        public string Title { get; set; }
        public string IconSource { get; set; }
        public Type TargetType { get; set; }
    }
}
