// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): the Forms activity
// that loads the Application, and what the platform does with its pages: it shows them (creating
// their exported renderers), drives their lifecycle (Appearing/Disappearing), and shows alerts and
// action sheets, printed on the phone's screen log and answered from the phone's setting. The
// activity takes the Back key: the top popup, else the page on top, else the activity finishes.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Services;
using StandIn;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// An activity that shows a Xamarin.Forms application.
    /// </summary>
    public class FormsApplicationActivity : global::Android.App.Activity
    {
        Application application;
        bool startedBefore;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.SetCurrentApplication(application);
            Screen.Load(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (application != null && startedBefore)
            {
                application.SendResume();
            }
            else
            {
                application?.SendStart();
            }
            startedBefore = true;
        }

        protected override void OnStop()
        {
            base.OnStop();
            application?.SendSleep();
        }

        /// <summary>
        /// The Back key: the top popup takes it and closes unless it handles Back itself; else the
        /// top modal page or the main page; when no page handles it, the activity finishes.
        /// </summary>
        public override void OnBackPressed()
        {
            var popup = PopupNavigation.PopupStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                {
                    PopupNavigation.PopAsync();
                }
                return;
            }
            var page = application?.NavigationProxy.ModalStack.LastOrDefault() ?? application?.MainPage;
            if (page?.SendBackButtonPressed() != true)
            {
                base.OnBackPressed();
            }
        }
    }
}

namespace StandIn
{
    /// <summary>
    /// What the phone's screen shows of the Xamarin.Forms application: the pages on it, the one on
    /// top and its title. Pages coming on screen get Appearing, pages leaving it Disappearing.
    /// </summary>
    public static class Screen
    {
        static readonly object subscriber = new object();
        static readonly ConditionalWeakTable<Element, object> rendered = new ConditionalWeakTable<Element, object>();
        static Application application;
        static List<Page> pages = new List<Page>();

        /// <summary>The pages on screen, outermost first.</summary>
        public static IReadOnlyList<Page> Pages => pages;

        /// <summary>The page the user sees: the top modal's, or the main page's, innermost page.</summary>
        public static Page Page => pages.LastOrDefault(p => !(p is NavigationPage || p is FlyoutPage || p is MultiPage<Page>));

        /// <summary>The title of the page the user sees.</summary>
        public static string Title => Page?.Title;

        internal static void Load(Application app)
        {
            if (application != null)
            {
                application.PropertyChanged -= OnChanged;
                application.ModalPushed -= OnModal;
                application.ModalPopped -= OnModal;
            }
            application = app;
            app.PropertyChanged += OnChanged;
            app.ModalPushed += OnModal;
            app.ModalPopped += OnModal;
            Refresh();
        }

        /// <summary>Shows alerts and action sheets, and answers them as the phone's user does.</summary>
        internal static void Listen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) =>
            {
                Phone.Print($"alert: {args.Title} - {args.Message} [{string.Join(" | ", new[] { args.Accept, args.Cancel }.Where(b => b != null))}]");
                var answer = Phone.NextAnswer();
                var accepted = args.Accept != null && (answer == "accept" || answer == args.Accept);
                Phone.Post(() =>
                {
                    Phone.Print($"alert answered: {(accepted ? args.Accept : args.Cancel)}");
                    args.SetResult(accepted);
                });
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) =>
            {
                var buttons = new[] { args.Destruction }.Concat(args.Buttons).Where(b => b != null).ToList();
                Phone.Print($"action sheet: {args.Title} [{string.Join(" | ", buttons.Concat(new[] { args.Cancel }).Where(b => b != null))}]");
                var answer = Phone.NextAnswer();
                var chosen = answer == "accept" ? buttons.FirstOrDefault() : buttons.Contains(answer) ? answer : args.Cancel;
                Phone.Post(() =>
                {
                    Phone.Print($"action sheet answered: {chosen}");
                    args.SetResult(chosen);
                });
            });
        }

        static void OnChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new main page takes the whole screen, the modal pages above the old one gone.
            while (sender == application && e.PropertyName == "MainPage" && application.NavigationProxy.ModalStack.Count > 0)
            {
                application.NavigationProxy.PopModalAsync(false);
            }
            if (new[] { "MainPage", "CurrentPage", "Detail", "Flyout", "Master" }.Contains(e.PropertyName))
            {
                Refresh();
            }
        }

        static void OnModal(object sender, object e) => Refresh();

        /// <summary>Works out the pages now on screen; those that left disappear, those that came appear.</summary>
        static void Refresh()
        {
            if (!Phone.IsMainThread)
            {
                Phone.Post(Refresh);
                return;
            }
            var top = Page;
            var modals = application?.NavigationProxy.ModalStack;
            var now = OnScreen(modals?.Count > 0 ? modals.Last() : application?.MainPage).ToList();
            var before = pages;
            pages = now;
            foreach (var page in before.Except(now).Reverse())
            {
                page.PropertyChanged -= OnChanged;
                ((IPageController)page).SendDisappearing();
            }
            foreach (var page in now.Except(before))
            {
                page.PropertyChanged += OnChanged;
                ((IVisualElementController)page).IsPlatformEnabled = true;
                Render(page);
                ((IPageController)page).SendAppearing();
            }
            if (Page != top && Page != null)
            {
                Phone.Print($"page: {Page.Title} ({Page.GetType().Name})");
            }
        }

        static IEnumerable<Page> OnScreen(Page page)
        {
            if (page == null)
            {
                return Enumerable.Empty<Page>();
            }
            var inner = page is FlyoutPage flyout ? new[] { flyout.Flyout, flyout.Detail }
                : page is NavigationPage navigation ? new[] { navigation.CurrentPage }
                : page is MultiPage<Page> multi ? new[] { multi.CurrentPage }
                : new Page[0];
            return new[] { page }.Concat(inner.SelectMany(OnScreen));
        }

        /// <summary>Creates the exported renderers of the page and of the views it holds.</summary>
        static void Render(Element element)
        {
            var type = Registrar.Registered.GetHandlerType(element.GetType());
            if (type != null && typeof(IRenderer).IsAssignableFrom(type) && !rendered.TryGetValue(element, out _))
            {
                var renderer = (IRenderer)System.Activator.CreateInstance(type);
                rendered.Add(element, renderer);
                renderer.SetElement((VisualElement)element);
            }
            foreach (var child in ((IElementController)element).LogicalChildren.Where(c => !(c is Page)))
            {
                Render(child);
            }
        }
    }

    /// <summary>A renderer the platform can give its element.</summary>
    internal interface IRenderer
    {
        void SetElement(VisualElement element);
    }
}
