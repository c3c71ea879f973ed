/*
 * Builds the side menu as a list of entries, each naming a page type and shown with a title and an
 * icon. The list is exposed through Menu, and this page adds no selection handling, so whatever
 * opens a page must read the tapped MenuItem's TargetType.
 */
using System;
using System.Collections.Generic;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.Pages
{
    /// <summary>
    /// The side menu: the pages RootPage opens, home first.
    /// </summary>
    public class MenuPage : ContentPage
    {
        public ListView Menu { get; }

        public MenuPage()
        {
            Title = Constants.AppTitleMessage;
            // Entry order here is the order on screen.
            Menu = new ListView
            {
                ItemsSource = new List<MenuItem>
                {
                    Item(AppResources.product_offer, typeof(Promotions)),
                    Item(AppResources.price_search, typeof(SearchProduct)),
                    Item(AppResources.cart_title_cartpage, typeof(Cart)),
                    Item(AppResources.shopping_list, typeof(SelectShoppingListPage)),
                    Item(AppResources.recipes, typeof(Recipe)),
                    Item(AppResources.my_points, typeof(MyPoints)),
                    Item(AppResources.my_points, typeof(PointsERP)),
                    Item(AppResources.promotion_raffle, typeof(PromotionRaffle)),
                    Item(AppResources.store_evaluation, typeof(StarControl)),
                    Item(AppResources.contact, typeof(ContactMarket)),
                    Item(AppResources.app_about, typeof(AboutApp)),
                    Item(AppResources.login, typeof(LoginBase)),
                    Item(AppResources.configs, typeof(PropertiesPage))
                },
                ItemTemplate = new DataTemplate(typeof(ImageCell))
            };
            // ImageCell derives from TextCell, so binding TextCell.TextProperty sets the cell's
            // title; bindings set on the template apply to every cell it creates.
            Menu.ItemTemplate.SetBinding(TextCell.TextProperty, nameof(MenuItem.Title));
            Menu.ItemTemplate.SetBinding(ImageCell.ImageSourceProperty, nameof(MenuItem.IconSource));
            Content = Menu;
        }

        /// <summary>
        /// The icon is looked up by the page class's name, so renaming a page class changes which
        /// icon it gets; for example, typeof(Cart) asks for "Cart".
        /// </summary>
        static MenuItem Item(string title, Type targetType)
        {
            return new MenuItem { Title = title, IconSource = Constants.GetIconPage(targetType.Name), TargetType = targetType };
        }
    }
}
