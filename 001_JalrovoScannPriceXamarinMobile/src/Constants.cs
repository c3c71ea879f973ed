/*
 * Keeps app-wide static settings: hex color strings for page bars and list text, the app title, a
 * minimum birth date, and a page-name-to-icon lookup.
 */
using System;

namespace Jalrovo.ScannPriceXamarin.Mobile
{
    public static class Constants
    {
        /// <summary>
        /// These color and title members are plain static fields, not readonly, so any code can
        /// reassign them at run time.
        /// </summary>
        public static string BarBackgroundColor = "aa1f3b";
        public static string AppTitleMessage = "Fernova";
        /// <summary>
        /// No setter; it reads a private field set once at type initialization.
        /// </summary>
        public static DateTime MinBirthDate => _minBirthDate;

        static DateTime _minBirthDate = new DateTime(2000, 01, 01);

        public static string BarBackgroundColorAddCartPopup = "#aa1f3b";
        public static string BarBackgroundColorAddItensPopup = "#aa1f3b";
        public static string BarBackgroundColorAddItensRecipe = "#aa1f3b";
        public static string BarBackgroundColorCart = "#e6e6e6";
        public static string BarBackgroundColorEditCartPopup = "#aa1f3b";
        public static string BarBackgroundColorEditListShoppingPopup = "#aa1f3b";
        public static string BarBackgroundColorListShopping = "#b2b2b2";
        public static string BarBackgroundColorListShoppingItensGroup = "#e6e6e6";
        public static string BarBackgroundColorPromotionDetails = "#e6e6e6";
        public static string BarBackgroundColorSearchProduct = "#F5F5F5";
        public static string BarBackgroundColorSearchProductDetails = "#e6e6e6";
        public static string BarBackgroundColorShowMyIDPopup = "#D4DBD8";

        public static string TextColorListShoppingGroup = "#aa1f3b";
        public static string TextColorListShoppingItensGroup = "#aa1f3b";

        /// <summary>
        /// Exact, case-sensitive match: only "Promotions" gets an icon file name; any other name,
        /// null included, returns an empty string.
        /// </summary>
        internal static string GetIconPage(string page)
        {
            if(page == "Promotions")
            {
                return "shopping_cart_icon.png";
            }

            return "";
        }
    }
}
