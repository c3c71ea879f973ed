using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalrovo.ScannPriceXamarin.Mobile.Pages;
using Rg.Plugins.Popup.Services;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// The user's hands on the stand-in phone: the side menu, taps, typing and Back, on what the
    /// screen shows. Every call runs on the phone's main thread and returns once the app is idle.
    /// </summary>
    public static class Ui
    {
        /// <summary>The page on top: the top popup, else the page the user sees.</summary>
        public static Page Top => Phone.Run(() => (Page)PopupNavigation.PopupStack.LastOrDefault() ?? Screen.Page);

        /// <summary>Opens a page from the side menu, as the user taps its item.</summary>
        public static void OpenMenu(string title)
        {
            Do(() =>
            {
                var menu = Screen.Pages.OfType<MenuPage>().Single().Menu;
                menu.SelectedItem = menu.ItemsSource.Cast<Jalrovo.ScannPriceXamarin.Mobile.Pages.MenuItem>().Single(item => item.Title == title);
            });
        }

        /// <summary>Taps the button, toolbar item or tappable text that reads the text.</summary>
        public static void Tap(string text)
        {
            Do(() =>
            {
                var top = Top;
                var item = top.ToolbarItems.FirstOrDefault(t => t.Text == text);
                if (item != null)
                {
                    ((IMenuItemController)item).Activate();
                    return;
                }
                var view = Views(top).OfType<View>().FirstOrDefault(v => (v as Button)?.Text == text || ((v as Label)?.Text == text && Tappable(v) != null));
                Assert.True(view != null, "nothing on the screen reads: " + text);
                TapView(view);
            });
        }

        /// <summary>Taps the image drawn from the file (an icon the page shows).</summary>
        public static void TapImage(string file)
        {
            Do(() =>
            {
                var top = Top;
                var image = Views(top).OfType<Image>().FirstOrDefault(i => (i.Source as FileImageSource)?.File == file);
                Assert.True(image != null, "no image on the screen is drawn from: " + file);
                TapView(image);
            });
        }

        /// <summary>Taps the button that reads the text so many times at once, before the app answers the first tap.</summary>
        public static void TapAtOnce(string text, int times)
        {
            Do(() =>
            {
                var button = Views(Top).OfType<Button>().Single(b => b.Text == text);
                for (var i = 0; i < times; i++)
                {
                    button.SendClicked();
                }
            });
        }

        /// <summary>Presses the search bar's search key.</summary>
        public static void SearchKey(SearchBar searchBar) => Do(() => ((ISearchBarController)searchBar).OnSearchButtonPressed());

        /// <summary>Taps a view the test found on the screen (an image, a row's button).</summary>
        public static void Tap(View view) => Do(() => TapView(view));

        /// <summary>Taps the row of a list that shows the item.</summary>
        public static void TapRow(Func<object, bool> item)
        {
            Do(() =>
            {
                foreach (var list in Views(Screen.Page).OfType<ListView>())
                {
                    var groups = list.IsGroupingEnabled ? list.ItemsSource.Cast<IEnumerable>().ToList() : new List<IEnumerable> { list.ItemsSource };
                    for (var g = 0; g < groups.Count; g++)
                    {
                        var index = groups[g].Cast<object>().ToList().FindIndex(i => item(i));
                        if (index >= 0)
                        {
                            list.NotifyRowTapped(list.IsGroupingEnabled ? g : 0, index, null);
                            return;
                        }
                    }
                }
                Assert.Fail("no list on the screen shows the item");
            });
        }

        /// <summary>Types into the field found by its name on the top page, or by its placeholder.</summary>
        public static void Type(string nameOrPlaceholder, string text)
        {
            Do(() =>
            {
                var top = Top;
                var field = top.FindByName<InputView>(nameOrPlaceholder)
                    ?? Views(top).OfType<InputView>().First(v => (v as Entry)?.Placeholder == nameOrPlaceholder || (v as SearchBar)?.Placeholder == nameOrPlaceholder);
                field.Text = text;
            });
        }

        /// <summary>The phone's Back key, on the activity on screen.</summary>
        public static void Back() => Do(() => Phone.CurrentActivity.OnBackPressed());

        /// <summary>Waits until the page the user sees is of the type.</summary>
        public static T WaitForPage<T>() where T : Page
        {
            Assert.True(Phone.WaitUntil(() => Screen.Page is T, AppFixture.Timeout), typeof(T).Name + " never came on screen");
            Phone.WaitIdle(AppFixture.Timeout);
            return (T)Phone.Run(() => Screen.Page);
        }

        /// <summary>The visible elements of a page, list rows made from their templates with their items.</summary>
        public static List<Element> Views(Page page)
        {
            var all = new List<Element>();
            Walk(page is ContentPage content ? content.Content : null, all);
            return all;
        }

        static void Walk(Element element, List<Element> all)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
            {
                return;
            }
            all.Add(element);
            if (element is ListView list)
            {
                Walk(list.Header as View, all);
                foreach (var group in list.ItemsSource ?? new object[0])
                {
                    foreach (var item in list.IsGroupingEnabled ? ((IEnumerable)group).Cast<object>() : new[] { group })
                    {
                        var cell = (list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate)?.CreateContent() as ViewCell;
                        if (cell != null)
                        {
                            cell.BindingContext = item;
                            cell.Parent = list;
                            Walk(cell.View, all);
                        }
                    }
                }
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Walk(child, all);
            }
        }

        static TapGestureRecognizer Tappable(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();

        static void TapView(View view)
        {
            if (view is Button button)
            {
                button.SendClicked();
                return;
            }
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (Tappable(v) != null)
                {
                    Tappable(v).SendTapped(v);
                    return;
                }
            }
            Assert.Fail("the view does not answer taps");
        }

        static void Do(Action action)
        {
            Phone.WaitIdle(AppFixture.Timeout);
            Phone.Run(action);
            Phone.WaitIdle(AppFixture.Timeout);
        }
    }
}
