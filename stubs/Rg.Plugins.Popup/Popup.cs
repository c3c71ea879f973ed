// Stand-in for the Rg.Plugins.Popup plug-in: the PopupPage the app's popups derive from and the
// static PopupNavigation that shows them above the current page. Written from the app's calls;
// it keeps the popup stack and gives each popup the page lifecycle, and draws nothing (drawing is
// a platform's).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A page shown above the current page through <see cref="Services.PopupNavigation"/>.
    /// </summary>
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        /// <summary>
        /// Whether a tap outside the popup closes it (the popups that set it set it to false).
        /// </summary>
        public bool CloseWhenBackgroundIsClicked
        {
            get { return (bool)GetValue(CloseWhenBackgroundIsClickedProperty); }
            set { SetValue(CloseWhenBackgroundIsClickedProperty, value); }
        }

        /// <summary>
        /// Back is not handled here, so the Back key closes the popup; a popup that handles Back
        /// itself answers true.
        /// </summary>
        protected override bool OnBackButtonPressed() => false;
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Pages;

    /// <summary>
    /// The popups on screen, the last one on top.
    /// </summary>
    public static class PopupNavigation
    {
        static readonly List<PopupPage> stack = new List<PopupPage>();

        /// <summary>
        /// The popups on screen, bottom first; the last one is the one the user sees.
        /// </summary>
        public static IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

        /// <summary>
        /// Shows the popup above the current page: it joins the application (so its resources and
        /// Application.Current work), is on the platform (so its alerts show) and appears.
        /// </summary>
        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current;
            ((IVisualElementController)page).IsPlatformEnabled = true;
            stack.Add(page);
            ((IPageController)page).SendAppearing();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Takes the top popup off the screen: it disappears and leaves the application.
        /// </summary>
        public static Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0)
                throw new InvalidOperationException("No popup is on screen.");

            var page = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            ((IPageController)page).SendDisappearing();
            page.Parent = null;
            return Task.CompletedTask;
        }
    }
}
