/*
 * A price-search page that looks up a product by barcode and shows it through a view model. The
 * first time the page appears it opens a scanner, polls a shared result field for up to about 15
 * seconds, and then either shows an error grid for manual entry or fetches the product from the
 * configured web API. A product can also be searched by typing a barcode into a text box. After a
 * successful lookup three sort items are added to the toolbar, and after a failed lookup they are
 * removed. Tapping the result opens a details page, and a guard field keeps that page from being
 * pushed twice.
 */
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Controls;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
	public partial class SearchProduct : BaseLayout
	{
		/// <summary>
		/// The view model is the binding context, and lookups, error flags and sort commands all go
		/// through it.
		/// </summary>
		private readonly SearchProductViewModel _vm;
		/// <summary>
		/// The three sort items are built once and are then added or removed together, depending on
		/// whether the last lookup succeeded.
		/// </summary>
		private readonly ToolbarItem _toolbarSortByPrice;
		private readonly ToolbarItem _toolbarSortByName;
		private readonly ToolbarItem _toolbarSortByPriceReference;
		private readonly IToastNotificator _notificator;

		/// <summary>
		/// Non-null while a details page opened by OnTapped is on the stack, which blocks a second
		/// push; OnAppearing sets it back to null.
		/// </summary>
		private SearchProductDetails _searchProductDetails = null;


		private IScanningService _scanner;
		/// <summary>
		/// Written by the scan task and read by the polling loop in StartScannAsync; a null or
		/// empty value means no barcode has arrived yet.
		/// </summary>
		private string _resultScanner = string.Empty;
		private CancellationTokenSource _cancellationTokenSourceTask = null;

		/// <summary>
		/// Set in the constructor and cleared by the first OnAppearing, so the scanner opens only
		/// on the page's first appearance.
		/// </summary>
		private bool _isToShowScanner = false;

		public string ResultScanner
		{
			get
			{
				return this._resultScanner;
			}
			set
			{
				this._resultScanner = value;
			}
		}

		public SearchProduct()
		{
			InitializeComponent();
			Title = AppResources.price_search;
			_vm = new SearchProductViewModel();
			BindingContext = _vm;
			// These secondary toolbar items are created here but not added; they appear only after
			// a lookup returns a product.
			_toolbarSortByPrice = new ToolbarItem
			{
				Text = AppResources.order_by_price_searchpage,
				Command = _vm.SortByPriceCommand,
				IsDestructive = true,
				Order = ToolbarItemOrder.Secondary
			};
			_toolbarSortByName = new ToolbarItem
			{
				Text = "por nome",
				Command = _vm.SortByNameCommand,
				IsDestructive = true,
				Order = ToolbarItemOrder.Secondary
			};
			_toolbarSortByPriceReference = new ToolbarItem
			{
				Text = "preço de referência",
				Command = _vm.SortByReferencePriceCommand,
				IsDestructive = true,
				Order = ToolbarItemOrder.Secondary
			};

			this._notificator = DependencyService.Get<IToastNotificator>();

			this._isToShowScanner = true;

			this._scanner = DependencyService.Get<IScanningService>();

			var serverError = new ServerError();

			// Runs ServerError.CallPageError with this page on a thread-pool task, and the
			// constructor does not wait for it.
			Task.Run(async () =>
			{
				await serverError.CallPageError(this);

			});


		}

		void OnItemSelected(object sender, ItemTappedEventArgs args)
		{
			var product = args.Item as Product;
			if (product == null)
				return;

			// Clearing SelectedItem after the push lets the same row be tapped again.
			this.Navigation.PushAsync(new SearchProductDetails(product));
			this.list.SelectedItem = null;

		}

		private async void OnStartScann(object sender, EventArgs evt)
		{

			// Clearing the last result makes StartScannAsync wait for a new scan instead of
			// reusing the old barcode.
			this.ResultScanner = null;

			await this.StartScannAsync();

		}

		private void OnTapped(object sender, EventArgs e)
		{
			if (this._searchProductDetails != null)
			{
				return;
			}
			var product = new Product();
			// A product id of zero or less means no product is loaded, so there is nothing to
			// open.
			if (_vm.IDProduct <= 0)
				return;
			product.IDPro = _vm.IDPro;
			product.IDProduct = _vm.IDProduct;
			product.ProductName = _vm.ProductName;
			product.Barcod = _vm.Barcod;
			product.Ncm = _vm.NCM;
			product.Unit = _vm.Unit;
			product.Value = _vm.Value;
			product.UnitReference = _vm.UnitReference;
			product.ValueReference = _vm.ValueReference;
			product.SaveMoneyKG = _vm.SaveMoneyKG;
			product.Group = _vm.Group;

			this._searchProductDetails = new SearchProductDetails(product);

			this.Navigation.PushAsync(this._searchProductDetails);

		}

		/// <summary>
		/// Any exception, including one from GetProduct, only stops the timer and is otherwise
		/// swallowed.
		/// </summary>
		private async Task StartScannAsync()
		{
			this._scanner.Init();

			var timer = new Stopwatch();

			try
			{

				// The scan runs on its own task and is not awaited, so its result reaches this
				// method only through ResultScanner.
				Task.Run(async () =>
				{
					this.ResultScanner = await this._scanner.ScanAsync();
				});

				await Task.Run(async () =>
				{


					if (!string.IsNullOrEmpty(this.ResultScanner))

						return;


					timer.Start();

					var newValue = 0;

					// Polls ResultScanner with no delay. For example, a barcode stored at 4 s
					// breaks out at once, while no barcode leads to the 15 s branch below, which
					// pops the scanner and leaves the loop before the 16 s bound.
					while (timer.Elapsed.TotalSeconds < 16)
					{

						if (!string.IsNullOrEmpty(this.ResultScanner))
						{
							timer.Stop();

							break;

						}

						if (string.IsNullOrEmpty(this.ResultScanner))
						{

							// No barcode after 15 seconds: pops the scanner page and switches the
							// view to manual entry, on the main thread.
							if (timer.Elapsed.TotalSeconds >= 15)
							{
								// The page and toolbar changes are marshalled to the main thread
								// because this loop runs on a thread-pool task.
								await Device.InvokeOnMainThreadAsync(async () => {
								await this.Navigation.PopAsync();


								this._vm.ShowGridError = false;

								this.MainGrid.ForceLayout();

								// OnAppearing runs again here, but _isToShowScanner is already
								// false, so it does not start another scan.
								this.OnAppearing();

								if (newValue == 0)
								{
									this._vm.CanShowData = false;

									this._vm.ShowGridError = true;

									if (this.ToolbarItems.IndexOf(this._toolbarSortByPrice) >= -1)
									{
										this.ToolbarItems.Remove(this._toolbarSortByPrice);
										this.ToolbarItems.Remove(this._toolbarSortByName);
										this.ToolbarItems.Remove(this._toolbarSortByPriceReference);
									}

									this.txbBarcode.Unfocus();
									this.txbBarcode.Focus();

								}
								else
								{
									// The Contains check keeps the three items from being added
									// twice.
									if (!this.ToolbarItems.Contains(this._toolbarSortByPrice))
									{
										this.ToolbarItems.Add(this._toolbarSortByPrice);
										this.ToolbarItems.Add(this._toolbarSortByName);
										this.ToolbarItems.Add(this._toolbarSortByPriceReference);
									}



									this.txbBarcode.Unfocus();

								}
								});

								timer.Stop();

								break;
							}

						}


					}



				});

				// ResultScanner is null or empty when no scan stored a value: OnStartScann clears it,
				// it starts empty and a cancelled scan gives an empty string.
				if (string.IsNullOrEmpty(ResultScanner))
				{
					timer.Stop();

					this._vm.ShowGridError = false;

					var newvalue = 0;

					this.MainGrid.ForceLayout();

					this.OnAppearing();

					if (newvalue == 0)
					{
						this._vm.CanShowData = false;

						this._vm.ShowGridError = true;

						if (this.ToolbarItems.IndexOf(this._toolbarSortByPrice) >= -1)
						{
							this.ToolbarItems.Remove(this._toolbarSortByPrice);
							this.ToolbarItems.Remove(this._toolbarSortByName);
							this.ToolbarItems.Remove(this._toolbarSortByPriceReference);
						}

						this.txbBarcode.Unfocus();
						this.txbBarcode.Focus();

					}
					else
					{

						if (!this.ToolbarItems.Contains(this._toolbarSortByPrice))
						{
							this.ToolbarItems.Add(this._toolbarSortByPrice);
							this.ToolbarItems.Add(this._toolbarSortByName);
							this.ToolbarItems.Add(this._toolbarSortByPriceReference);
						}


						this.txbBarcode.Unfocus();

					}
				}
				else
				{

					timer.Stop();

					var barcode = this.ResultScanner;

					_vm.ShowGridError = false;

					// GetProduct returns whether the product was found; the Qrcode entry is read
					// from App.Current.Properties with the indexer.
					var success = await _vm.GetProduct(App.CurrentConfiguration.WebApiAddress, barcode, App.Current.Properties["Qrcode"].ToString(),
						App.CurrentConfiguration.DataBaseMatrix);


					this.MainGrid.ForceLayout();
					this.OnAppearing();

					// On failure the sort items are removed and focus moves to the barcode box for
					// manual entry.
					if (!success)
					{

						_vm.CanShowData = false;

						_vm.ShowGridError = true;

						if (this.ToolbarItems.IndexOf(this._toolbarSortByPrice) >= -1)
						{
							this.ToolbarItems.Remove(this._toolbarSortByPrice);
							this.ToolbarItems.Remove(this._toolbarSortByName);
							this.ToolbarItems.Remove(this._toolbarSortByPriceReference);
						}

						this.txbBarcode.Unfocus();
						this.txbBarcode.Focus();

					}
					else
					{

						if (!this.ToolbarItems.Contains(this._toolbarSortByPrice))
						{
							this.ToolbarItems.Add(this._toolbarSortByPrice);
							this.ToolbarItems.Add(this._toolbarSortByName);
							this.ToolbarItems.Add(this._toolbarSortByPriceReference);
						}

						this.txbBarcode.Unfocus();

					}
				}


			}
			catch (Exception)
			{
				timer.Stop();
			}

		}

		private async void OnBtnSearchManualClicked(object sender, EventArgs evt)
		{
			var barcode = txbBarcode.Text;
			// The typed text is stored on the view model before the empty check, so it is set even
			// when no search runs.
			_vm.BarcodeNotFound = barcode;
			if (string.IsNullOrEmpty(barcode))
			{
				await this._notificator.Notify(ToastNotificationType.Error, AppResources.apptitle_message,
					AppResources.please_put_barcode_to_search_searchpage,
					TimeSpan.FromSeconds(3));
				return;
			}

			var success = await _vm.GetProduct(App.CurrentConfiguration.WebApiAddress, barcode, App.Current.Properties["Qrcode"].ToString(),
				App.CurrentConfiguration.DataBaseMatrix);

			if (!success)
			{

				this.txbBarcode.Unfocus();
				this.txbBarcode.Focus();
				this._vm.ShowGridError = true;
			}
			else
			{
				this._vm.ShowGridError = false;
				// The box is cleared after a hit so the next barcode can be typed straight away.
				this.txbBarcode.Text = string.Empty;

				// IndexOf gives -1 when the item is absent, so the set is added only once.
				if (this.ToolbarItems.IndexOf(this._toolbarSortByPrice) == -1)
				{
					this.ToolbarItems.Add(this._toolbarSortByPrice);
					this.ToolbarItems.Add(this._toolbarSortByName);
					this.ToolbarItems.Add(this._toolbarSortByPriceReference);
				}



			}
		}

		/// <summary>
		/// Returning true consumes the back press once the main page is shown, so the default
		/// back handling does not act on the new main page.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			App.Current.ShowMainPage();
			// Any toasts still on screen are hidden as the page is left.
			this._notificator.HideAll();
			return true;

		}


		protected async override void OnAppearing()
		{

			// When the app's main page is a MasterDetailPage, the swipe gesture is enabled, and
			// opening or closing the menu takes focus from the barcode box.
			if (App.Current.MainPage is MasterDetailPage)
			{
				(App.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
				(App.Current.MainPage as MasterDetailPage).IsPresentedChanged += (sender, e) =>
				{
					txbBarcode.Unfocus();
				};
			}

			if (this._isToShowScanner)
			{
				// The flag is cleared before the await because StartScannAsync calls OnAppearing
				// itself, which would otherwise start a new scan.
				this._isToShowScanner = false;

				await this.StartScannAsync();
			}

			// This page is showing again, so a later tap may open a new details page.
			this._searchProductDetails = null;

			base.OnAppearing();
		}

	}
}
