/*
 * Builds the Xamarin.Forms templates the Promotions page uses for its campaign image and for the
 * group header rows of its list. Each header row shows an expand-less or expand-more icon and the
 * group key, coloured with the "Primary" resource. A tap anywhere on the row sends that group to
 * the page view model's HeaderSelectedCommand.
 */
namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
	using Xamarin.Forms;

	public partial class Promotions : BaseLayout
	{
		private DataTemplate CreateCampaignImageTemplate ()
		{
			// The factory runs each time the template is instantiated, so every item gets its own
			// Grid and Image bound to that item's ImageCampaign.
			return new DataTemplate (() => {
				Grid grid = new Grid ();
				Image image = new Image ();
				image.Aspect = Aspect.Fill;
				image.HorizontalOptions = LayoutOptions.FillAndExpand;
				image.SetBinding (Image.SourceProperty, "ImageCampaign");
				image.VerticalOptions = LayoutOptions.FillAndExpand;
				grid.Children.Add (image);
				return grid;
			});
		}

		private DataTemplate CreateGroupHeaderTemplate ()
		{
			return new DataTemplate (() => {
				ViewCell viewCell = new ViewCell ();
				viewCell.Height = 42;

				StackLayout stackLayout = new StackLayout ();
				stackLayout.BackgroundColor = this.GetPrimaryColor ();
				stackLayout.Orientation = StackOrientation.Horizontal;
				stackLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
				// The row and each child below get their own new recognizer, so a tap on an icon
				// or the label runs the same command as a tap on the row.
				stackLayout.GestureRecognizers.Add (this.CreateHeaderTapGesture ());

				Image expandLessImage = new Image ();
				// This icon's visibility follows IsExpanded and the next one's follows
				// IsRetracted, so the group's two flags decide which icon shows.
				expandLessImage.SetBinding (VisualElement.IsVisibleProperty, "IsExpanded");
				expandLessImage.Source = ImageSource.FromFile ("offers_page_expand_less.png");
				expandLessImage.GestureRecognizers.Add (this.CreateHeaderTapGesture ());
				stackLayout.Children.Add (expandLessImage);

				Image expandMoreImage = new Image ();
				expandMoreImage.SetBinding (VisualElement.IsVisibleProperty, "IsRetracted");
				expandMoreImage.Source = ImageSource.FromFile ("offers_page_expand_more.png");
				expandMoreImage.GestureRecognizers.Add (this.CreateHeaderTapGesture ());
				stackLayout.Children.Add (expandMoreImage);

				Label label = new Label ();
				label.HorizontalOptions = LayoutOptions.FillAndExpand;
				label.SetBinding (Label.TextProperty, "Key");
				label.TextColor = Color.White;
				label.VerticalOptions = LayoutOptions.Center;
				label.GestureRecognizers.Add (this.CreateHeaderTapGesture ());
				stackLayout.Children.Add (label);

				viewCell.View = stackLayout;
				return viewCell;
			});
		}

		private TapGestureRecognizer CreateHeaderTapGesture ()
		{
			TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer ();
			// The command comes from the view model of the page (MainPage), not from the header
			// row, while the parameter is the header row's own binding context.
			tapGestureRecognizer.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.HeaderSelectedCommand", source: MainPage));
			tapGestureRecognizer.SetBinding (TapGestureRecognizer.CommandParameterProperty, ".");
			return tapGestureRecognizer;
		}

		private Color GetPrimaryColor ()
		{
			// A "Primary" colour in the page's own resources takes precedence; otherwise the
			// application's resources are used.
			if (this.Resources != null && this.Resources.ContainsKey ("Primary"))
				return (Color)this.Resources["Primary"];
			return (Color)Application.Current.Resources["Primary"];
		}
	}
}
