#pragma warning disable 1591

namespace Jalrovo.ScannPriceXamarin.Mobile.View {
	public partial class Promotions : global::Jalrovo.ScannPriceXamarin.Mobile.View.BaseLayout {
		
        internal object LoadDataTemplate() {
            global::Xamarin.Forms.RowDefinition contentRow = new global::Xamarin.Forms.RowDefinition();
            global::Xamarin.Forms.ColumnDefinition nameColumn = new global::Xamarin.Forms.ColumnDefinition();
            global::Xamarin.Forms.ColumnDefinition priceColumn = new global::Xamarin.Forms.ColumnDefinition();
            global::Xamarin.Forms.ColumnDefinition imageColumn = new global::Xamarin.Forms.ColumnDefinition();
            global::Xamarin.Forms.OnPlatform<global::Xamarin.Forms.LineBreakMode> productNameLineBreak = new global::Xamarin.Forms.OnPlatform<global::Xamarin.Forms.LineBreakMode>();
            global::Xamarin.Forms.Label productNameLabel = new global::Xamarin.Forms.Label();
            global::Jalrovo.ScannPriceXamarin.Mobile.Controls.HeaderDivider divider = new global::Jalrovo.ScannPriceXamarin.Mobile.Controls.HeaderDivider();
            global::Jalrovo.ScannPriceXamarin.Mobile.View.TranslateExtension validUntilText = new global::Jalrovo.ScannPriceXamarin.Mobile.View.TranslateExtension();
            global::Xamarin.Forms.Label validUntilLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.StackLayout nameStack = new global::Xamarin.Forms.StackLayout();
            global::Xamarin.Forms.Label currencyLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.Label priceLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.StackLayout priceStack = new global::Xamarin.Forms.StackLayout();
            global::Xamarin.Forms.Image productImage = new global::Xamarin.Forms.Image();
            global::Xamarin.Forms.StackLayout imageStack = new global::Xamarin.Forms.StackLayout();
            global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid();
            global::Jalrovo.ScannPriceXamarin.Mobile.Controls.CardView card = new global::Jalrovo.ScannPriceXamarin.Mobile.Controls.CardView();
            global::Xamarin.Forms.StackLayout cardStack = new global::Xamarin.Forms.StackLayout();
            global::Xamarin.Forms.ViewCell cell = new global::Xamarin.Forms.ViewCell();
            cardStack.SetDynamicResource(global::Xamarin.Forms.Layout.PaddingProperty, "CardPadding");
            cardStack.SetDynamicResource(global::Xamarin.Forms.StackLayout.SpacingProperty, "CardSpacing");
            grid.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(5));
            contentRow.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
            grid.RowDefinitions.Add(contentRow);
            nameColumn.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("200"));
            grid.ColumnDefinitions.Add(nameColumn);
            priceColumn.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
            grid.ColumnDefinitions.Add(priceColumn);
            imageColumn.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
            grid.ColumnDefinitions.Add(imageColumn);
            nameStack.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            nameStack.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            nameStack.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Fill);
            productNameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("ProductName"));
            productNameLabel.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            productNameLineBreak.Android = global::Xamarin.Forms.LineBreakMode.WordWrap;
            productNameLineBreak.iOS = global::Xamarin.Forms.LineBreakMode.WordWrap;
            productNameLabel.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, (global::Xamarin.Forms.LineBreakMode)productNameLineBreak);
            nameStack.Children.Add(productNameLabel);
            nameStack.Children.Add(divider);
            validUntilLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"));
            validUntilText.Text = "offer_valid_until_promgroup";
            string validUntilFormat = (string)validUntilText.ProvideValue(null);
            validUntilLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("OfferShelfValid", stringFormat: validUntilFormat));
            validUntilLabel.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
            nameStack.Children.Add(validUntilLabel);
            grid.Children.Add(nameStack);
            priceStack.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
            priceStack.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            currencyLabel.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
            currencyLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("End"));
            currencyLabel.SetValue(global::Xamarin.Forms.Label.TextProperty, "R$");
            currencyLabel.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
            currencyLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("End"));
            priceStack.Children.Add(currencyLabel);
            priceLabel.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, global::Xamarin.Forms.FontAttributes.Bold);
            priceLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("17"));
            priceLabel.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
            priceLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("PriceCatalog", stringFormat: "{0:###0.00}"));
            priceLabel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Red);
            priceLabel.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
            priceLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("End"));
            priceStack.Children.Add(priceLabel);
            grid.Children.Add(priceStack);
            imageStack.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
            imageStack.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
            imageStack.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            productImage.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
            productImage.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 70e+0);
            productImage.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            productImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding("ImageProduct"));
            productImage.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            imageStack.Children.Add(productImage);
            grid.Children.Add(imageStack);
            card.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, grid);
            cardStack.Children.Add(card);
            cell.View = cardStack;
            return cell;
        }
	}
}

#pragma warning restore 1591
