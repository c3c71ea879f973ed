/*
 * Builds the row template for the promotions list, where every row is a card showing a product's
 * name, offer validity, price and image, followed by a "see more" button card. Each control binds
 * to a property of the row's item: ProductName, OfferShelfValid, PriceCatalog, ImageProduct and
 * IsExpandButton. The button's Clicked event goes to SeeAll. Card padding and spacing are read
 * from dynamic resources, so a change to those resource values reaches rows that are already on
 * screen.
 */
using Jalrovo.ScannPriceXamarin.Mobile.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class Promotions : BaseLayout
    {
        private DataTemplate LoadDataTemplate 
		{
			get
			{
				// The getter builds a new DataTemplate on every access. The factory lambda runs
				// once for each cell the list creates, so every row gets its own set of controls
				// and bindings.
				return new DataTemplate(() =>
				{
					var productName = new Label
					{
						VerticalOptions = LayoutOptions.FillAndExpand,
						LineBreakMode = new OnPlatform<LineBreakMode>
						{
							Android = LineBreakMode.WordWrap,
							iOS = LineBreakMode.WordWrap
						}
					};
					productName.SetBinding(Label.TextProperty, "ProductName");

					var validUntil = new Label
					{
						FontSize = 12,
						VerticalOptions = LayoutOptions.EndAndExpand
					};
					// The translated text for the key is used as the format string, with
					// OfferShelfValid filling its {0} placeholder. ProvideValue is called with no
					// service provider.
					validUntil.SetBinding(Label.TextProperty, new Binding("OfferShelfValid",
						stringFormat: (string) new TranslateExtension { Text = "offer_valid_until_promgroup" }.ProvideValue(null)));

					var infoLayout = new StackLayout
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.Fill,
						Children =
						{
							productName,
							new HeaderDivider(),
							validUntil
						}
					};
					Grid.SetColumn(infoLayout, 0);

					var price = new Label
					{
						FontAttributes = FontAttributes.Bold,
						FontSize = 17,
						HorizontalOptions = LayoutOptions.EndAndExpand,
						TextColor = Color.Red,
						VerticalOptions = LayoutOptions.EndAndExpand,
						VerticalTextAlignment = TextAlignment.End
					};
					// Hash signs print digits only when present, and the zeros force at least one
					// integer digit and exactly two decimals. For example, 1234.5 becomes
					// "1234.50" and 0.5 becomes "0.50".
					price.SetBinding(Label.TextProperty, new Binding("PriceCatalog", stringFormat: "{0:###0.00}"));

					var priceLayout = new StackLayout
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Children =
						{
							new Label
							{
								HorizontalOptions = LayoutOptions.EndAndExpand,
								HorizontalTextAlignment = TextAlignment.End,
								Text = "R$",
								VerticalOptions = LayoutOptions.EndAndExpand,
								VerticalTextAlignment = TextAlignment.End
							},
							price
						}
					};
					Grid.SetColumn(priceLayout, 1);

					var productImage = new Image
					{
						Aspect = Aspect.AspectFit,
						HeightRequest = 70,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand
					};
					productImage.SetBinding(Image.SourceProperty, "ImageProduct");

					var imageLayout = new StackLayout
					{
						BackgroundColor = Color.Transparent,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Children = { productImage }
					};
					Grid.SetColumn(imageLayout, 2);

					// The first column is fixed at 200 units for the text, the second sizes to fit
					// the price, and the third takes the remaining width for the image.
					var cardInfor = new CardView
					{
						Content = new Grid
						{
							Padding = 5,
							RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
							ColumnDefinitions =
							{
								new ColumnDefinition{Width = new GridLength(200)},
								new ColumnDefinition{Width = GridLength.Auto},
								new ColumnDefinition{Width = GridLength.Star}
							},
							Children = { infoLayout, priceLayout, imageLayout }
						}
					};

					var buttonSee = new Button
					{
						HeightRequest = 60,
						Margin = new Thickness(0),
						BorderRadius = 0,
						BorderWidth = 0,
						BackgroundColor = Color.White,
						BorderColor = Color.White,
						Text = (string) new TranslateExtension { Text = "see_more_products_promotion" }.ProvideValue(null)
					};

					// The handler is attached to each cell's own button as that cell is created.
					buttonSee.Clicked += SeeAll;

					var gridLayout = new Grid
					{
						Padding = new Thickness(5, 5),
						RowDefinitions ={new RowDefinition(){Height = new GridLength(30)}},
						ColumnDefinitions ={
							new ColumnDefinition(){Width = new GridLength(250)},
							new ColumnDefinition(){Width = GridLength.Star},
							new ColumnDefinition(){Width = GridLength.Star},
						}
					};

					var cardSeeMore = new CardView
					{
						BackgroundColor = Color.Transparent,
						Content = gridLayout
					};
					cardSeeMore.Content = new StackLayout
					{
						BackgroundColor = Color.Transparent,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand,
						Padding = new Thickness(-6),
						Children = { buttonSee }
					};

					var expandLayout = new StackLayout
					{
						Children = { cardSeeMore }
					};
					// The whole see-more card is hidden unless the item's IsExpandButton is true.
					expandLayout.SetBinding(VisualElement.IsVisibleProperty, "IsExpandButton");

					var layout = new StackLayout
					{
						Children = { cardInfor, expandLayout }
					};
					// Padding and spacing are set by resource key instead of fixed values, so all
					// rows pick up the same, changeable values.
					layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CardPadding");
					layout.SetDynamicResource(StackLayout.SpacingProperty, "CardSpacing");

					return new ViewCell
					{
						View = layout
					};
				});
			}
		}
	}
}
