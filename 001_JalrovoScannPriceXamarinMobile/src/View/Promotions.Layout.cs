/*
 * Builds the promotions page in code, binding a search bar, busy indicator, flat filtered list and
 * grouped list with a carousel header to view-model properties.
 */
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service;

using Xamarin.Forms.Xaml;
using Xamarin.Forms;


namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class Promotions : BaseLayout
    {
        private Page MainPage;
        private SearchBar searchBarPromotions;
        private ListView filterList;
        private ListView list;
        private CarouselView CarouselZoos;
        private Image ArrowLeft;
        private Image ArrowRight;

        /// <summary>
        /// Both lists share LoadDataTemplate and OnItemSelected, each shown according to its own
        /// bound visibility flag.
        /// </summary>
        private void InitializeComponent()
        {
            MainPage = this;
            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "WindowBackgroundTable");

            var searchToolbarItem = new ToolbarItem
            {
                Icon = "search_icon.png",
                IsDestructive = true,
                Order = ToolbarItemOrder.Primary,
                Text = (string)new TranslateExtension { Text = "search_searchpage" }.ProvideValue(null)
            };
            searchToolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("RequestSearchCommand"));
            this.ToolbarItems.Add(searchToolbarItem);

            var gridListPrincipal = new StackLayout();

            searchBarPromotions = new SearchBar();
            searchBarPromotions.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(SearchBar));
            searchBarPromotions.SetBinding(SearchBar.IsVisibleProperty, new Binding("IsVisibleSearchBar", BindingMode.TwoWay));
            searchBarPromotions.Placeholder = "Buscar";
            searchBarPromotions.SetBinding(SearchBar.SearchCommandProperty, new Binding("FilterPromotionsCommand"));

            searchBarPromotions.SetBinding(SearchBar.TextProperty, new Binding("Filter", BindingMode.TwoWay));

            searchBarPromotions.PlaceholderColor = new OnPlatform<Color>
            {
                Android = Color.White
            };
            searchBarPromotions.BackgroundColor = new OnPlatform<Color> { Android = (Color)App.Current.Resources["Primary"] };
            searchBarPromotions.TextColor = new OnPlatform<Color> { Android = Color.White };
            searchBarPromotions.CancelButtonColor = new OnPlatform<Color> { Android = Color.White, iOS = (Color)App.Current.Resources["Primary"] };

            var activityIndicator = new ActivityIndicator();
            activityIndicator.HeightRequest = 50;
            activityIndicator.HorizontalOptions = LayoutOptions.Center;

            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.TwoWay));
            activityIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, new Binding("IsBusy", BindingMode.TwoWay));
            activityIndicator.VerticalOptions = LayoutOptions.Center;
            activityIndicator.WidthRequest = 50;
            activityIndicator.Color = Color.Gray;

            var label_empty_promotions = new Label();
            label_empty_promotions.Font = Font.SystemFontOfSize(25);
            label_empty_promotions.FontAttributes = FontAttributes.Bold;
            label_empty_promotions.HorizontalOptions = LayoutOptions.Center;

            label_empty_promotions.SetBinding(Label.IsVisibleProperty, new Binding("CanShowEmptyListPromotionsPhrase"));

            label_empty_promotions.Text = "Não existem ofertas disponíveis no momento.";


            filterList = new ListView(ListViewCachingStrategy.RecycleElement);
            filterList.SetDynamicResource(ListView.BackgroundColorProperty, "WindowBackgroundTable");
            filterList.HasUnevenRows = true;

            filterList.SetBinding(ListView.IsVisibleProperty, new Binding("CanShowFilterListView", BindingMode.TwoWay));

            filterList.ItemTapped += OnItemSelected;
            filterList.SetBinding(ListView.ItemsSourceProperty, new Binding("CatalogPricesFiltered", BindingMode.TwoWay));
            filterList.SeparatorColor = Color.Transparent;
            filterList.ItemTemplate = LoadDataTemplate;

            list = new ListView();
            list.GroupDisplayBinding = new Binding("Key");
            list.SetDynamicResource(ListView.BackgroundColorProperty, "WindowBackgroundTable");
            list.HasUnevenRows = true;
            list.IsGroupingEnabled = true;
            list.ItemTapped += OnItemSelected;

            list.SeparatorColor = Color.Transparent;
            list.SetBinding(ListView.IsVisibleProperty, new Binding("CanShowListView", BindingMode.TwoWay));

            list.SetBinding(ListView.ItemsSourceProperty, new Binding("CatalogPricesGrouped", BindingMode.TwoWay));

            var layout1 = new StackLayout();
            layout1.SetBinding(StackLayout.IsEnabledProperty, new Binding("BindingContext.CanShowCarouselAdOffer", source: MainPage));

            var gridList = new Grid();

            ColumnDefinition columnTemp = new ColumnDefinition();
            columnTemp.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
            gridList.ColumnDefinitions.Add(columnTemp);
            columnTemp = new ColumnDefinition();
            columnTemp.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*");
            gridList.ColumnDefinitions.Add(columnTemp);
            columnTemp = new ColumnDefinition();
            columnTemp.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
            gridList.ColumnDefinitions.Add(columnTemp);


            RowDefinition rowTemp = new RowDefinition();
            rowTemp.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("80");
            gridList.RowDefinitions.Add(rowTemp);

            rowTemp = new RowDefinition();
            rowTemp.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("80");
            gridList.RowDefinitions.Add(rowTemp);

            rowTemp = new RowDefinition();
            rowTemp.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("80");
            gridList.RowDefinitions.Add(rowTemp);


            var left_buttonCarousel = new Image();
            left_buttonCarousel.SetValue(Grid.RowProperty, 0);
            left_buttonCarousel.SetValue(Grid.ColumnProperty, 2);
            left_buttonCarousel.SetValue(Image.BackgroundColorProperty, Color.Transparent);
            left_buttonCarousel.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("Transparent.png"));
            gridList.Children.Add(left_buttonCarousel);
            var right_buttonCarousel = new Image();
            right_buttonCarousel.SetValue(Grid.RowProperty, 2);
            right_buttonCarousel.SetValue(Grid.ColumnProperty, 2);
            right_buttonCarousel.SetValue(Image.BackgroundColorProperty, Color.Transparent);
            right_buttonCarousel.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("transparent.png"));

            gridList.Children.Add(right_buttonCarousel);

            CarouselZoos = new CarouselView();
            CarouselZoos.SetValue(Grid.RowProperty, 0);
            CarouselZoos.SetValue(Grid.RowSpanProperty, 3);
            CarouselZoos.SetValue(Grid.ColumnProperty, 0);
            CarouselZoos.SetValue(Grid.ColumnSpanProperty, 3);

            CarouselZoos.SetBinding(CarouselView.IsEnabledProperty, new Binding("BindingContext.CanShowCarouselAdOffer", source: MainPage));


            CarouselZoos.PositionChanged += CarouselZoos_OnItemSelected;

            CarouselZoos.SetBinding(CarouselView.ItemsSourceProperty, new Binding("BindingContext.OffersList", source: MainPage, mode: BindingMode.TwoWay));

            CarouselZoos.ItemTemplate = CreateCampaignImageTemplate();
            gridList.Children.Add(CarouselZoos);

            var new_left_buttonCarousel = new Image();
            gridList.Children.Add(new_left_buttonCarousel);
            new_left_buttonCarousel.SetValue(Grid.RowProperty, 0);
            new_left_buttonCarousel.SetValue(Grid.ColumnProperty, 0);
            new_left_buttonCarousel.SetValue(Image.BackgroundColorProperty, Color.Transparent);
            new_left_buttonCarousel.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("transparent.png"));
            ArrowLeft = new Image();
            ArrowLeft.SetValue(Grid.RowProperty, 1);
            ArrowLeft.SetValue(Grid.ColumnProperty, 0);

            ArrowLeft.SetValue(Image.BackgroundColorProperty, Color.Transparent);
            ArrowLeft.SetBinding(Image.IsVisibleProperty, new Binding("BindingContext.CanShowCarouselAdOffer", source: MainPage));
            ArrowLeft.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("arrow_left_black_48dp.png"));
            TapGestureRecognizer tapGestureRecognizerPrevious = new TapGestureRecognizer();
            tapGestureRecognizerPrevious.Tapped += TapGestureRecognizerPrevious_OnTapped;
            ArrowLeft.GestureRecognizers.Add(tapGestureRecognizerPrevious);

            gridList.Children.Add(ArrowLeft);
            ArrowRight = new Image();
            ArrowRight.SetValue(Grid.RowProperty, 1);
            ArrowRight.SetValue(Grid.ColumnProperty, 2);

            ArrowRight.SetBinding(Image.IsVisibleProperty, new Binding("BindingContext.CanShowCarouselAdOffer", source: MainPage));
            ArrowRight.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("arrow_right_black_48dp.png"));
            TapGestureRecognizer tapGestureRecognizerNext = new TapGestureRecognizer();
            tapGestureRecognizerNext.Tapped += TapGestureRecognizerNext_OnTapped;
            ArrowRight.GestureRecognizers.Add(tapGestureRecognizerNext);

            gridList.Children.Add(ArrowRight);
            var new_right_buttonCarousel = new Image();
            new_right_buttonCarousel.SetValue(Grid.RowProperty, 2);
            new_right_buttonCarousel.SetValue(Grid.ColumnProperty, 0);
            new_right_buttonCarousel.SetValue(Image.BackgroundColorProperty, Color.Transparent);
            new_right_buttonCarousel.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("transparent.png"));
            gridList.Children.Add(new_right_buttonCarousel);

            layout1.Children.Add(gridList);

            list.Header = layout1;

            list.GroupHeaderTemplate = CreateGroupHeaderTemplate();


            list.ItemTemplate = LoadDataTemplate;

            gridListPrincipal.Children.Add(searchBarPromotions);
            gridListPrincipal.Children.Add(activityIndicator);
            gridListPrincipal.Children.Add(label_empty_promotions);
            gridListPrincipal.Children.Add(filterList);
            gridListPrincipal.Children.Add(list);

            MainContent = gridListPrincipal;
        }
    }
}
