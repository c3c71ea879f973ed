/*
 * A Xamarin.Forms page that lists promotion raffles, opens a detail page for a tapped raffle
 * according to its status, and runs a QR scan that can end in a coupon. The constructor creates
 * the view model and gets the toast and scanning services. OnAppearing runs the server error check
 * and then loads the view model. StartScannAsync scans on a background task, which writes
 * ResultScanner, and a second task polls that property for up to 16 seconds. When a result
 * arrives, the page pops, reloads, and passes the scanned text through the view model's checks in
 * order.
 */
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Controls;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
	public partial class PromotionRaffle : BaseLayout
	{
        private PromotionRaffleViewModel _vm;
        private CancellationTokenSource _cancellationTokenSourceTask;
        private IToastNotificator _notificator;
        private IScanningService _scanner;

        /// <summary>
        /// Reset to null before each scan, so a value left from an earlier scan cannot start the
        /// checks. It is written by the scan task and read by the polling task.
        /// </summary>
        private string _resultScanner;

        public string ResultScanner
        {
            get { return _resultScanner; }
            set { _resultScanner = value; }
        }

        public PromotionRaffle()
        {
            InitializeComponent();

            Title = AppResources.promotion_raffle;

            // Side-menu gestures are turned on only when the app's main page is a
            // MasterDetailPage; otherwise nothing changes.
            if(App.Current.MainPage is MasterDetailPage)
            {
                var root = (App.Current.MainPage as MasterDetailPage);
                root.IsGestureEnabled = true;
            }               

            _vm = new PromotionRaffleViewModel(this);
            BindingContext = _vm;

            _notificator = DependencyService.Get<IToastNotificator>();
            _scanner = DependencyService.Get<IScanningService>();
        }

        /// <summary>
        /// The error page check is awaited before loading. Any exception from either step is caught
        /// and dropped, and base.OnAppearing still runs in the finally block.
        /// </summary>
        protected override async void OnAppearing()
        {
            try {
                ServerError error = new ServerError();
                await error.CallPageError(this);
                await _vm.LoadAsync();
            }
            catch (Exception)
            {
                return;
            } finally { base.OnAppearing(); }
        }

        /// <summary>
        /// Returning true consumes the back press, so instead of a normal pop the app shows its
        /// main page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            App.Current.ShowMainPage();
            return true;
        }

        public void OnItemSelected(object sender, ItemTappedEventArgs args)
        {
            // A tapped item that is not a PromotionRaffle returns here, and the selection is left
            // as it is.
            Model.PromotionRaffle item = args.Item as Model.PromotionRaffle;

            if (item == null)
                return;

            // Status must match exactly: "Concluído" opens the winner page and "Ativo" opens the
            // active page. Any other status opens nothing but still clears the selection.
            if(item.Status.Equals("Concluído"))
            {
                Navigation.PushAsync(new PromotionRaffleWinner(item));
            }
            else if(item.Status.Equals("Ativo"))
            {                
                Navigation.PushAsync(new PromotionRaffleActive(item));
            }

            // Clearing the selection lets the same row be tapped again.
            list.SelectedItem = null;
        }

        private async void StartScannAsync(object sender, EventArgs e) {
            _scanner.Init();
            ResultScanner = null;
            var timer = new Stopwatch();
            timer.Start();
            try
            {
                // This task is not awaited. Its result reaches the loop only through
                // ResultScanner, and its exceptions never reach the catch below.
                var task = Task.Run(async () => {
                    ResultScanner = await _scanner.ScanAsync();
                });


                await Task.Run(async () =>
                {
                    // The loop checks the property without any delay. For example, a result at 5
                    // seconds starts the checks, while no result by 16 seconds ends the loop and
                    // falls through to pop and reload.
                    while (timer.Elapsed.TotalSeconds < 16)
                    {
                        if (!string.IsNullOrEmpty(ResultScanner))
                        {
                            //Pula para a tela home
                            await Device.InvokeOnMainThreadAsync(async () => { await this.Navigation.PopAsync(); OnAppearing(); });

                            // The checks run in this order: valid QR code, active promotion,
                            // allowed day, then coupon creation. Each failure shows its own alert.
                            if (await _vm.VerifyQrCode(ResultScanner))
                            {
                                //Verifica se a promoção está ativa
                                if (await _vm.VerifyPromotionStatus(ResultScanner))
                                {
                                    if (await _vm.VerifyDay(ResultScanner))
                                    {
                                        //GERA CUPOM
                                        int idCoupom = await _vm.GenerateCoupom(ResultScanner);

                                        // Only a positive id opens the coupon page. Zero or a
                                        // negative id shows an error toast and leaves the loop.
                                        if (idCoupom > 0)
                                        {
                                            PromotionRaffleCoupom _promotionRaffleCoupom = new PromotionRaffleCoupom(idCoupom);
                                            Device.BeginInvokeOnMainThread(() => this.Navigation.PushAsync(_promotionRaffleCoupom));
                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await _notificator.Notify(ToastNotificationType.Error,
                                                                        ":(",
                                                                        AppResources.an_error_has_occurred_trylater,
                                                                        TimeSpan.FromSeconds(3));
                                            });
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        //alerta de data maxima: verifica se esta no periodo de cupom de segurança (antes do sorteio)
                                        int maxCoupom = await _vm.GetMaxCoupom(ResultScanner);

                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await DisplayAlert(AppResources.apptitle_message, string.Format(AppResources.verifySecurityDay, maxCoupom), "Ok");
                                        });
                                    }
                                }
                                else
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await DisplayAlert(AppResources.apptitle_message, AppResources.promotionClosed, "Ok");
                                    });
                            }
                            else
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(AppResources.apptitle_message, AppResources.veirfyQrCodeWrong, "Ok");
                                });

                            timer.Stop();
                            // Returning here ends the polling after the first result has been
                            // handled.
                            return;
                        }
                    }
                    timer.Stop();
                    Device.BeginInvokeOnMainThread(async () => {
                        await Navigation.PopAsync();
                        OnAppearing();
                    });
                });
            }
            catch (Exception)
            {
                // Only exceptions from the awaited polling task land here, and the scan is then
                // ended without any message.
                timer.Stop();
                return;
            }
        }

    }
}
