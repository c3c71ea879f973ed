/*
 * Builds a store-evaluation page in code: six rows of five tappable star images, two comment
 * editors, a yes/no switch and a confirm button, all inside one scrolling grid. The constructor
 * builds the controls, then sets a new StarControlViewModel as BindingContext, so star images,
 * texts, visibility and the confirm action all come from that view model's properties and
 * commands.
 */
using Jalrovo.ScannPriceXamarin.Mobile.Converts;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class StarControl : BaseLayout
    {
        private static readonly Color FrameColor = Color.FromHex("#B7B7B7");

        /// <summary>
        /// Star fields are numbered 1 to 30 in reading order, five per category row, and each is
        /// assigned once in InitializeComponent.
        /// </summary>
        private Image star_1;
        private Image star_2;
        private Image star_3;
        private Image star_4;
        private Image star_5;
        private Image star_6;
        private Image star_7;
        private Image star_8;
        private Image star_9;
        private Image star_10;
        private Image star_11;
        private Image star_12;
        private Image star_13;
        private Image star_14;
        private Image star_15;
        private Image star_16;
        private Image star_17;
        private Image star_18;
        private Image star_19;
        private Image star_20;
        private Image star_21;
        private Image star_22;
        private Image star_23;
        private Image star_24;
        private Image star_25;
        private Image star_26;
        private Image star_27;
        private Image star_28;
        private Image star_29;
        private Image star_30;
        private Switch foundEverythingSwitch;
        private StackLayout targetStack;
        private Editor txbComments;
        private Button btnConfirm;
        private ScrollView scrollView;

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
            // The switch is also two-way bound to IsVisibleEncontrouProduto, so this command runs
            // alongside that property change; switching on sends "Nao", switching off sends "Sim".
            _vm.ButtonCommand.Execute(e.Value ? "Nao" : "Sim");
        }

        #region Layout

        /// <summary>
        /// Grid rows: 0 is the auto-sized header, rows 1 to 12 alternate 35-high star rows (odd)
        /// and 25-high titles (even), 13 is the 100-high comment box, 14 and 15 are 45 high, 16 is
        /// 35 high, 17 takes its height from AjusteAlturaEncontrouProcurava and 18 fills the rest
        /// with the button.
        /// </summary>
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
            star_1 = CreateStar(1);
            star_2 = CreateStar(2);
            star_3 = CreateStar(3);
            star_4 = CreateStar(4);
            star_5 = CreateStar(5);
            grid.Children.Add(CreateStarRow(1, star_1, star_2, star_3, star_4, star_5));

            grid.Children.Add(CreateTitleRow(2, "customer_service_in_bakery_searchpage"));

            star_6 = CreateStar(6);
            star_7 = CreateStar(7);
            star_8 = CreateStar(8);
            star_9 = CreateStar(9);
            star_10 = CreateStar(10);
            grid.Children.Add(CreateStarRow(3, star_6, star_7, star_8, star_9, star_10));

            grid.Children.Add(CreateTitleRow(4, "customer_service_at_butchery_searchpage"));

            star_11 = CreateStar(11);
            star_12 = CreateStar(12);
            star_13 = CreateStar(13);
            star_14 = CreateStar(14);
            star_15 = CreateStar(15);
            grid.Children.Add(CreateStarRow(5, star_11, star_12, star_13, star_14, star_15));

            grid.Children.Add(CreateTitleRow(6, "cleaning_and_organization_searchpage"));

            star_16 = CreateStar(16);
            star_17 = CreateStar(17);
            star_18 = CreateStar(18);
            star_19 = CreateStar(19);
            star_20 = CreateStar(20);
            grid.Children.Add(CreateStarRow(7, star_16, star_17, star_18, star_19, star_20));

            grid.Children.Add(CreateTitleRow(8, "structure_shop_searchpage"));

            star_21 = CreateStar(21);
            star_22 = CreateStar(22);
            star_23 = CreateStar(23);
            star_24 = CreateStar(24);
            star_25 = CreateStar(25);
            grid.Children.Add(CreateStarRow(9, star_21, star_22, star_23, star_24, star_25));

            grid.Children.Add(CreateTitleRow(10, "general_evaluation_searchpage"));

            star_26 = CreateStar(26);
            star_27 = CreateStar(27);
            star_28 = CreateStar(28);
            star_29 = CreateStar(29);
            star_30 = CreateStar(30);
            grid.Children.Add(CreateStarRow(11, star_26, star_27, star_28, star_29, star_30));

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
            foundEverythingSwitch = new Switch { VerticalOptions = LayoutOptions.Center };
            foundEverythingSwitch.SetBinding(Switch.IsToggledProperty, new Binding("IsVisibleEncontrouProduto", BindingMode.TwoWay));
            foundEverythingSwitch.Toggled += Switch_OnToggled;
            foundStack.Children.Add(foundEverythingSwitch);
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

            scrollView = new ScrollView { Content = grid };

            var main = new StackLayout();
            main.Children.Add(scrollView);
            MainContent = main;
        }

        private static Image CreateStar(int number)
        {
            var star = new Image { HeightRequest = 35, WidthRequest = 35 };
            // The image binds to a zero-based property, so star 1 reads StarSource0 and star 30
            // reads StarSource29, while the tap parameter keeps the one-based number as a string.
            star.SetBinding(Image.SourceProperty, new Binding("StarSource" + (number - 1), BindingMode.TwoWay));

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
            // Only the row is set here; the caller still has to add the stack to the grid.
            Grid.SetRow(stack, row);
            return stack;
        }

        /// <summary>
        /// No grid row is set, so this is used directly inside the header stack, while
        /// CreateTitleRow adds the row for grid placement.
        /// </summary>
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

        private static string Translate(string key)
        {
            // The extension is called with a null service provider and only the key is set.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        #endregion
    }
}
