using Jalrovo.ScannPriceXamarin.Mobile.Converts;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class StarControl : BaseLayout
    {
        private static readonly Color FrameColor = Color.FromHex("#B7B7B7");

        private Image start_1;
        private Image start_2;
        private Image start_3;
        private Image start_4;
        private Image start_5;
        private Image start_6;
        private Image start_7;
        private Image start_8;
        private Image start_9;
        private Image start_10;
        private Image start_11;
        private Image start_12;
        private Image start_13;
        private Image start_14;
        private Image start_15;
        private Image start_16;
        private Image start_17;
        private Image start_18;
        private Image start_19;
        private Image start_20;
        private Image start_21;
        private Image start_22;
        private Image start_23;
        private Image start_24;
        private Image start_25;
        private Image start_26;
        private Image start_27;
        private Image start_28;
        private Image start_29;
        private Image start_30;
        private Switch switch_OnToggled;
        private StackLayout targetStack;
        private Editor txbComments;
        private Button btnConfirm;
        private ScrollView Scroolx;

        private readonly StarControlViewModel _vm;

        public StarControl()
        {
            InitializeComponent();
            _vm = new StarControlViewModel();
            BindingContext = _vm;
            Title = Resx.AppResources.store_evaluation;
        }

        /// <summary>
        /// The switch stands between "Sim" and "Não": on means something was not found, which
        /// opens the box for what was missing.
        /// </summary>
        private void Switch_OnToggled(object sender, ToggledEventArgs e)
        {
            _vm.ButtonCommand.Execute(e.Value ? "Nao" : "Sim");
        }

        #region Layout

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("Inverter", new NegateBooleanConverter());
            BackgroundColor = Color.White;

            var grid = new Grid { Padding = new Thickness(5, 0) };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (var i = 0; i < 6; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            }
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            var adjustableRow = new RowDefinition();
            adjustableRow.SetBinding(RowDefinition.HeightProperty, new Binding("AjusteAlturaEncontrouProcurava"));
            grid.RowDefinitions.Add(adjustableRow);
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // Header: introduction, store name and first category title
            var intro = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Text = Translate("our_goal_is_to_serve_searchpage")
            };
            var introStack = new StackLayout { Padding = new Thickness(20, 1, 0, 0) };
            introStack.Children.Add(intro);

            var storeName = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Bold",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center
            };
            storeName.SetBinding(Label.TextProperty, new Binding("NameStore", BindingMode.TwoWay));
            var storeStack = new StackLayout { Margin = new Thickness(5) };
            storeStack.Children.Add(storeName);

            var headerInner = new StackLayout();
            headerInner.Children.Add(introStack);
            headerInner.Children.Add(storeStack);

            var header = new StackLayout();
            header.Children.Add(headerInner);
            header.Children.Add(CreateTitle("customer_service_in_cash_searchpage"));
            Grid.SetRow(header, 0);
            grid.Children.Add(header);

            // Star rows with their category titles
            start_1 = CreateStar(1);
            start_2 = CreateStar(2);
            start_3 = CreateStar(3);
            start_4 = CreateStar(4);
            start_5 = CreateStar(5);
            grid.Children.Add(CreateStarRow(1, start_1, start_2, start_3, start_4, start_5));

            grid.Children.Add(CreateTitleRow(2, "customer_service_in_bakery_searchpage"));

            start_6 = CreateStar(6);
            start_7 = CreateStar(7);
            start_8 = CreateStar(8);
            start_9 = CreateStar(9);
            start_10 = CreateStar(10);
            grid.Children.Add(CreateStarRow(3, start_6, start_7, start_8, start_9, start_10));

            grid.Children.Add(CreateTitleRow(4, "customer_service_at_butchery_searchpage"));

            start_11 = CreateStar(11);
            start_12 = CreateStar(12);
            start_13 = CreateStar(13);
            start_14 = CreateStar(14);
            start_15 = CreateStar(15);
            grid.Children.Add(CreateStarRow(5, start_11, start_12, start_13, start_14, start_15));

            grid.Children.Add(CreateTitleRow(6, "cleaning_and_organization_searchpage"));

            start_16 = CreateStar(16);
            start_17 = CreateStar(17);
            start_18 = CreateStar(18);
            start_19 = CreateStar(19);
            start_20 = CreateStar(20);
            grid.Children.Add(CreateStarRow(7, start_16, start_17, start_18, start_19, start_20));

            grid.Children.Add(CreateTitleRow(8, "structure_shop_searchpage"));

            start_21 = CreateStar(21);
            start_22 = CreateStar(22);
            start_23 = CreateStar(23);
            start_24 = CreateStar(24);
            start_25 = CreateStar(25);
            grid.Children.Add(CreateStarRow(9, start_21, start_22, start_23, start_24, start_25));

            grid.Children.Add(CreateTitleRow(10, "general_evaluation_searchpage"));

            start_26 = CreateStar(26);
            start_27 = CreateStar(27);
            start_28 = CreateStar(28);
            start_29 = CreateStar(29);
            start_30 = CreateStar(30);
            grid.Children.Add(CreateStarRow(11, start_26, start_27, start_28, start_29, start_30));

            grid.Children.Add(CreateTitleRow(12, "additional_comments_searchpage"));

            // Additional comments
            var commentFrame = new StackLayout
            {
                BackgroundColor = FrameColor,
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                WidthRequest = 350
            };
            var commentEditor = new Editor
            {
                Margin = new Thickness(1),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Text
            };
            commentEditor.SetBinding(Editor.TextProperty, new Binding("ComentarioAdicional", BindingMode.TwoWay));
            commentFrame.Children.Add(commentEditor);
            Grid.SetRow(commentFrame, 13);
            grid.Children.Add(commentFrame);

            grid.Children.Add(CreateTitleRow(14, "found_everything_searchpage"));

            // Found every product: yes / no switch
            var foundStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            foundStack.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Text = "Sim",
                VerticalOptions = LayoutOptions.Center
            });
            switch_OnToggled = new Switch { VerticalOptions = LayoutOptions.Center };
            switch_OnToggled.SetBinding(Switch.IsToggledProperty, new Binding("IsVisibleEncontrouProduto", BindingMode.TwoWay));
            switch_OnToggled.Toggled += Switch_OnToggled;
            foundStack.Children.Add(switch_OnToggled);
            foundStack.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Text = "Não",
                VerticalOptions = LayoutOptions.Center
            });
            Grid.SetRow(foundStack, 15);
            grid.Children.Add(foundStack);

            // Products not found
            targetStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            targetStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleEncontrouProduto", BindingMode.TwoWay));
            targetStack.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Text = Translate("tell_us_which_products_searchpage")
            });
            Grid.SetRow(targetStack, 16);
            grid.Children.Add(targetStack);

            var missingFrame = new StackLayout
            {
                BackgroundColor = FrameColor,
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                WidthRequest = 350
            };
            missingFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleEncontrouProduto", BindingMode.TwoWay));
            txbComments = new Editor
            {
                Margin = new Thickness(1),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Text
            };
            txbComments.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleEncontrouProduto", BindingMode.TwoWay));
            txbComments.SetBinding(Editor.TextProperty, new Binding("ComentarioProdutoNaoEncontrado", BindingMode.TwoWay));
            missingFrame.Children.Add(txbComments);
            Grid.SetRow(missingFrame, 17);
            grid.Children.Add(missingFrame);

            // Confirm
            var buttonStack = new StackLayout
            {
                Padding = new Thickness(0, 5),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            btnConfirm = new Button();
            btnConfirm.SetBinding(Button.CommandProperty, new Binding("SendAvaluationCommand"));
            btnConfirm.Style = (Style)Application.Current.Resources["ButtonStyle"];
            btnConfirm.Text = "Confirmar";
            btnConfirm.TextColor = Color.White;
            buttonStack.Children.Add(btnConfirm);
            Grid.SetRow(buttonStack, 18);
            grid.Children.Add(buttonStack);

            Scroolx = new ScrollView { Content = grid };

            var main = new StackLayout();
            main.Children.Add(Scroolx);
            MainContent = main;
        }

        private static Image CreateStar(int number)
        {
            var star = new Image { HeightRequest = 35, WidthRequest = 35 };
            // Each star binds to a zero-based source, so star 1 reads StarSource0 and star 30
            // reads StarSource29.
            star.SetBinding(Image.SourceProperty, new Binding("StarSource" + (number - 1), BindingMode.TwoWay));

            // The parameter is the one-based star number as a string, counted across all six
            // categories. For example, the third star of the bakery row sends "8".
            var tap = new TapGestureRecognizer { CommandParameter = number.ToString() };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("TapCommand"));
            star.GestureRecognizers.Add(tap);
            return star;
        }

        private static StackLayout CreateStarRow(int row, params Image[] stars)
        {
            var stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            foreach (var star in stars)
            {
                stack.Children.Add(star);
            }
            Grid.SetRow(stack, row);
            return stack;
        }

        private static StackLayout CreateTitle(string key)
        {
            var stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            stack.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Text = Translate(key)
            });
            return stack;
        }

        private static StackLayout CreateTitleRow(int row, string key)
        {
            var stack = CreateTitle(key);
            Grid.SetRow(stack, row);
            return stack;
        }

        /// <summary>
        /// Resolves a translation key in code through the same markup extension that XAML would
        /// use.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        #endregion
    }
}
