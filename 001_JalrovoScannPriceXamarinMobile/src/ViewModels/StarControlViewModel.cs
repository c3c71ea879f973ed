/*
 * View model for a store rating screen. It has thirty star images in six groups of five, a yes/no
 * question about finding every product, and two comment boxes, all bound to the view through
 * INotifyPropertyChanged. The constructor puts the first stored user's id into an Avaliable
 * record, starts loading the store name for the saved QR code, and lights the first star of each
 * group with every rating set to 1. TapCommand sends star numbers 1 to 30 to Tap, which passes
 * each block of five to one Avaliacao method; that method relights its group and returns the count
 * stored in the matching rating. SendAvaluationCommand posts the record, shows a toast, calls
 * ShowMainPage, sends a StatEvaluation with the user's age, gender and the question texts, and
 * requests points for a known user.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Avaliable;
using Xamarin.Forms;
using Plugin.Toasts;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    /// <summary>
    /// Each star is its own string property rather than an element of a collection, so the view can
    /// bind an image source to StarSource0 through StarSource29 by name. The property's value is
    /// the image file name itself, and that name is also how the code tells a lit star from an
    /// unlit one.
    /// </summary>
    public class StarControlViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Resolved from DependencyService in the constructor; being readonly, it can only be
        /// assigned there.
        /// </summary>
        public readonly IMessageService _messageServices;
        /// <summary>
        /// Web API client for three calls: GetNameStore at startup, then SetAvaliable and
        /// SendAvaliableStatistic on send. Each call receives
        /// App.CurrentConfiguration.WebApiAddress as its first argument.
        /// </summary>
        private IAvaliableApi _avaliableApi;
        /// <summary>
        /// The record that every handler writes into: Tap fills the six ratings, TapButton fills
        /// the found-everything flag, and SendAvaluation copies the comments and date into it
        /// before posting it and reusing its values for the statistic.
        /// </summary>
        public Avaliable _avaliable;
        /// <summary>
        /// Image file name for an unlit star. All star logic compares StarSource values against
        /// this and _HabilitedStar with string Equals, so a star whose value is neither name
        /// matches no check.
        /// </summary>
        public const string _DasabilitedStar = "store_rating_page_star_unselected.png";
        /// <summary>
        /// Image file name for a lit star; InitStar gives it to the first star of each group, so
        /// every rating starts at 1.
        /// </summary>
        public const string _HabilitedStar = "store_rating_page_star_selected.png";
        /// <summary>
        /// Backing field of NameStore. InitNameStoreToMessage reads this field directly after
        /// assigning the property, to decide whether the fallback name is needed.
        /// </summary>
        public string _nameStore;
        /// <summary>
        /// Starts false in the constructor; TapButton sets it true on "Nao" and back to false on
        /// "Sim".
        /// </summary>
        public bool _isVisibleEncontrouProduto;
        /// <summary>
        /// Free text typed when not everything was found. SendAvaluation copies it into
        /// TextoEncontrouTudoProcurava, and TapButton nulls it on "Sim".
        /// </summary>
        public string _comentarioProdutoNaoEncontrado;
        /// <summary>
        /// Kept as a string for the view to bind. The code only ever assigns "25" (initial value
        /// and "Sim") or "100" ("Nao").
        /// </summary>
        public string _ajusteAlturaEncontrouProcurava;
        /// <summary>
        /// Assigned as the last step of the constructor, after InitStar has already run.
        /// </summary>
        private IToastNotificator _notificator;
        /// <summary>
        /// Replaced with a new instance on every SendAvaluation; it is not read anywhere else in
        /// this class.
        /// </summary>
        private StatEvaluation _statEvaluation;

        /// <summary>
        /// field for full path of star0
        /// </summary>
        public string _starSource0 { get; set; }
        /// <summary>
        /// field for full path of star1
        /// </summary>
        public string _starSource1 { get; set; }
        /// <summary>
        /// field for full path of star2
        /// </summary>
        public string _starSource2 { get; set; }
        /// <summary>
        /// field for full path of star3
        /// </summary>
        public string _starSource3 { get; set; }
        /// <summary>
        /// field for full path of star4
        /// </summary>
        public string _starSource4 { get; set; }
        /// <summary>
        /// field for full path of star5
        /// </summary>
        public string _starSource5 { get; set; }
        /// <summary>
        /// field for full path of star6
        /// </summary>
        public string _starSource6 { get; set; }
        /// <summary>
        /// field for full path of star7
        /// </summary>
        public string _starSource7 { get; set; }
        /// <summary>
        /// field for full path of star8
        /// </summary>
        public string _starSource8 { get; set; }
        /// <summary>
        /// field for full path of star9
        /// </summary>
        public string _starSource9 { get; set; }
        /// <summary>
        /// field for full path of star10
        /// </summary>
        public string _starSource10 { get; set; }
        /// <summary>
        /// field for full path of star11
        /// </summary>
        public string _starSource11 { get; set; }
        /// <summary>
        /// field for full path of star12
        /// </summary>
        public string _starSource12 { get; set; }
        /// <summary>
        /// field for full path of star13
        /// </summary>
        public string _starSource13 { get; set; }
        /// <summary>
        /// field for full path of star14
        /// </summary>
        public string _starSource14 { get; set; }
        /// <summary>
        /// field for full path of star15
        /// </summary>
        public string _starSource15 { get; set; }
        /// <summary>
        /// field for full path of star16
        /// </summary>
        public string _starSource16 { get; set; }
        /// <summary>
        /// field for full path of star17
        /// </summary>
        public string _starSource17 { get; set; }
        /// <summary>
        /// field for full path of star18
        /// </summary>
        public string _starSource18 { get; set; }
        /// <summary>
        /// field for full path of star19
        /// </summary>
        public string _starSource19 { get; set; }
        /// <summary>
        /// field for full path of star20
        /// </summary>
        public string _starSource20 { get; set; }
        /// <summary>
        /// field for full path of star21
        /// </summary>
        public string _starSource21 { get; set; }
        /// <summary>
        /// field for full path of star22
        /// </summary>
        public string _starSource22 { get; set; }
        /// <summary>
        /// field for full path of star23
        /// </summary>
        public string _starSource23 { get; set; }
        /// <summary>
        /// field for full path of star24
        /// </summary>
        public string _starSource24 { get; set; }
        /// <summary>
        /// field for full path of star25
        /// </summary>
        public string _starSource25 { get; set; }
        /// <summary>
        /// field for full path of star26
        /// </summary>
        public string _starSource26 { get; set; }
        /// <summary>
        /// field for full path of star27
        /// </summary>
        public string _starSource27 { get; set; }
        /// <summary>
        /// field for full path of star28
        /// </summary>
        public string _starSource28 { get; set; }
        /// <summary>
        /// field for full path of star29
        /// </summary>
        public string _starSource29 { get; set; }
        /// <summary>
        /// field for the additional comment
        /// </summary>
        public string _comentarioAdicional { get; set; }

        /// <summary>
        /// Raised through OnPropertyChanged by every wrapper property. Writing the underscore-named
        /// auto-properties directly stores the value without raising it, so the view would not
        /// refresh.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setting it always notifies, even when the new value equals the old one.
        /// </summary>
        public string AjusteAlturaEncontrouProcurava
        {
            get { return _ajusteAlturaEncontrouProcurava; }
            set
            {
                _ajusteAlturaEncontrouProcurava = value;
                OnPropertyChanged("AjusteAlturaEncontrouProcurava");
            }
        }

        /// <summary>
        /// Filled asynchronously by InitNameStoreToMessage after the constructor returns, so the
        /// bound label changes once the web call completes.
        /// </summary>
        public string NameStore
        {
            get { return _nameStore; }
            set
            {
                _nameStore = value;
                OnPropertyChanged("NameStore");
            }
        }

        /// <summary>
        /// First star of the Atendimento_Caixa group, which is tap number 1. Stars 0 to 4 belong to
        /// this group, and tap number n always maps to StarSource(n-1).
        /// </summary>
        public string StarSource0
        {
            get { return _starSource0; }
            set
            {
                _starSource0 = value;
                OnPropertyChanged("StarSource0");
            }
        }

        public string StarSource1
        {
            get { return _starSource1; }
            set
            {
                _starSource1 = value;
                OnPropertyChanged("StarSource1");
            }
        }

        public string StarSource2
        {
            get { return _starSource2; }
            set
            {
                _starSource2 = value;
                OnPropertyChanged("StarSource2");
            }
        }

        public string StarSource3
        {
            get { return _starSource3; }
            set
            {
                _starSource3 = value;
                OnPropertyChanged("StarSource3");
            }
        }

        public string StarSource4
        {
            get { return _starSource4; }
            set
            {
                _starSource4 = value;
                OnPropertyChanged("StarSource4");
            }
        }

        /// <summary>
        /// First star of the Atendimento_Padaria group (tap number 6). StarSource5 to StarSource9
        /// are managed only by AvaliacaoAtendimentoPadaria.
        /// </summary>
        public string StarSource5
        {
            get { return _starSource5; }
            set
            {
                _starSource5 = value;
                OnPropertyChanged("StarSource5");
            }
        }

        public string StarSource6
        {
            get { return _starSource6; }
            set
            {
                _starSource6 = value;
                OnPropertyChanged("StarSource6");
            }
        }

        public string StarSource7
        {
            get { return _starSource7; }
            set
            {
                _starSource7 = value;
                OnPropertyChanged("StarSource7");
            }
        }

        public string StarSource8
        {
            get { return _starSource8; }
            set
            {
                _starSource8 = value;
                OnPropertyChanged("StarSource8");
            }
        }

        public string StarSource9
        {
            get { return _starSource9; }
            set
            {
                _starSource9 = value;
                OnPropertyChanged("StarSource9");
            }
        }

        /// <summary>
        /// First star of the Atendimento_Acougue group (tap number 11). StarSource10 to
        /// StarSource14 are handled by AvaliacaoAtendimentoAcougue.
        /// </summary>
        public string StarSource10
        {
            get { return _starSource10; }
            set
            {
                _starSource10 = value;
                OnPropertyChanged("StarSource10");
            }
        }

        public string StarSource11
        {
            get { return _starSource11; }
            set
            {
                _starSource11 = value;
                OnPropertyChanged("StarSource11");
            }
        }

        public string StarSource12
        {
            get { return _starSource12; }
            set
            {
                _starSource12 = value;
                OnPropertyChanged("StarSource12");
            }
        }

        public string StarSource13
        {
            get { return _starSource13; }
            set
            {
                _starSource13 = value;
                OnPropertyChanged("StarSource13");
            }
        }

        public string StarSource14
        {
            get { return _starSource14; }
            set
            {
                _starSource14 = value;
                OnPropertyChanged("StarSource14");
            }
        }

        /// <summary>
        /// First star of the LimpezaOrganizacao group (tap number 16). StarSource15 to StarSource19
        /// are relit by AvaliacaoLimpezaOrganizacao.
        /// </summary>
        public string StarSource15
        {
            get { return _starSource15; }
            set
            {
                _starSource15 = value;
                OnPropertyChanged("StarSource15");
            }
        }

        public string StarSource16
        {
            get { return _starSource16; }
            set
            {
                _starSource16 = value;
                OnPropertyChanged("StarSource16");
            }
        }

        public string StarSource17
        {
            get { return _starSource17; }
            set
            {
                _starSource17 = value;
                OnPropertyChanged("StarSource17");
            }
        }

        public string StarSource18
        {
            get { return _starSource18; }
            set
            {
                _starSource18 = value;
                OnPropertyChanged("StarSource18");
            }
        }

        public string StarSource19
        {
            get { return _starSource19; }
            set
            {
                _starSource19 = value;
                OnPropertyChanged("StarSource19");
            }
        }

        /// <summary>
        /// First star of the EstruturaLoja group (tap number 21). StarSource20 to StarSource24 are
        /// set by AvaliacaoEstruturaLoja.
        /// </summary>
        public string StarSource20
        {
            get { return _starSource20; }
            set
            {
                _starSource20 = value;
                OnPropertyChanged("StarSource20");
            }
        }

        public string StarSource21
        {
            get { return _starSource21; }
            set
            {
                _starSource21 = value;
                OnPropertyChanged("StarSource21");
            }
        }

        public string StarSource22
        {
            get { return _starSource22; }
            set
            {
                _starSource22 = value;
                OnPropertyChanged("StarSource22");
            }
        }

        public string StarSource23
        {
            get { return _starSource23; }
            set
            {
                _starSource23 = value;
                OnPropertyChanged("StarSource23");
            }
        }

        public string StarSource24
        {
            get { return _starSource24; }
            set
            {
                _starSource24 = value;
                OnPropertyChanged("StarSource24");
            }
        }

        /// <summary>
        /// First star of the AvaliacaoGeral group (tap number 26). StarSource25 to StarSource29 are
        /// set by AvaliacaoGeral.
        /// </summary>
        public string StarSource25
        {
            get { return _starSource25; }
            set
            {
                _starSource25 = value;
                OnPropertyChanged("StarSource25");
            }
        }

        public string StarSource26
        {
            get { return _starSource26; }
            set
            {
                _starSource26 = value;
                OnPropertyChanged("StarSource26");
            }
        }

        public string StarSource27
        {
            get { return _starSource27; }
            set
            {
                _starSource27 = value;
                OnPropertyChanged("StarSource27");
            }
        }

        public string StarSource28
        {
            get { return _starSource28; }
            set
            {
                _starSource28 = value;
                OnPropertyChanged("StarSource28");
            }
        }

        public string StarSource29
        {
            get { return _starSource29; }
            set
            {
                _starSource29 = value;
                OnPropertyChanged("StarSource29");
            }
        }

        /// <summary>
        /// Copied into _avaliable.Observacao when the rating is sent, and from there into the
        /// statistic's Observation.
        /// </summary>
        public string ComentarioAdicional
        {
            get { return _comentarioAdicional; }
            set
            {
                _comentarioAdicional = value;
                OnPropertyChanged("ComentarioAdicional");
            }
        }

        /// <summary>
        /// Toggled only by TapButton; the constructor starts it at false.
        /// </summary>
        public bool IsVisibleEncontrouProduto
        {
            get { return _isVisibleEncontrouProduto; }
            set
            {
                _isVisibleEncontrouProduto = value;
                OnPropertyChanged("IsVisibleEncontrouProduto");
            }
        }

        /// <summary>
        /// Read only at send time, so text typed and later cleared by a "Sim" tap is not sent.
        /// </summary>
        public string ComentarioProdutoNaoEncontrado
        {
            get { return _comentarioProdutoNaoEncontrado; }
            set
            {
                _comentarioProdutoNaoEncontrado = value;
                OnPropertyChanged("ComentarioProdutoNaoEncontrado");
            }
        }

        /// <summary>
        /// Each read builds a new Command around Tap. The CommandParameter set in the view is
        /// passed to Tap as obj, so every star must carry its own number from 1 to 30.
        /// </summary>
        public ICommand TapCommand
        {
            get { return new Command(Tap); }
        }

        /// <summary>
        /// Wraps TapButton; the view's CommandParameter must be the exact string "Sim" or "Nao",
        /// because any other value is ignored.
        /// </summary>
        public ICommand ButtonCommand
        {
            get { return new Command(TapButton); }
        }

        /// <summary>
        /// Built from the parameterless SendAvaluation, so any CommandParameter is dropped.
        /// </summary>
        public ICommand SendAvaluationCommand
        {
            get { return new Command(SendAvaluation); }
        }

        /// <summary>
        /// The order matters. _avaliable must exist before InitStar writes its ratings, and the
        /// stars must be set before any tap, because the Avaliacao methods call Equals on the
        /// current StarSource values and would throw on null.
        /// </summary>
        public StarControlViewModel()
        {
            // Both services are looked up once per view model instance and kept for its lifetime.
            _messageServices = DependencyService.Get<IMessageService>();
            _avaliableApi = DependencyService.Get<IAvaliableApi>();

            // _avaliable is created inside the try, so a failure to read the user still leaves a
            // record whose IDUser the catch can set.
            try
            {
                _avaliable = new Avaliable();
                // First throws when the user table is empty; that case falls into the catch.
                _avaliable.IDUser = App.DatabaseUser.GetItems().First().IDClient;
            }
            catch (Exception)
            {
                // With no stored user, the record goes out with IDUser 0.
                _avaliable.IDUser = 0;
            }

            // The call is not awaited, so the constructor continues while the store name loads;
            // NameStore updates through its setter whenever the web call returns.
            InitNameStoreToMessage();
            // Passes the record's own IDUser, so the comparison inside InitStar matches and the
            // star setup branch runs. That branch contains no await, so it completes before the
            // next statement here.
            InitStar(_avaliable.IDUser);
            // The "not found" comment box starts hidden, matching the EncontrouTudoProcurava =
            // true that InitStar sets.
            IsVisibleEncontrouProduto = false;
            // The initial value is the same one TapButton restores on "Sim".
            AjusteAlturaEncontrouProcurava = "25";
            _notificator = DependencyService.Get<IToastNotificator>();
        }

        /// <summary>
        /// Sends one tap to the Avaliacao method for its group and stores the star count that
        /// method returns. The other five ratings are untouched, so each group keeps its last
        /// choice until send.
        /// </summary>
        private void Tap(object obj)
        {
            // A string parameter such as "8" becomes 8. A null parameter converts to 0, and text
            // that is not a number throws FormatException.
            var numberStar = Convert.ToInt32(obj);
            // Routing by range: 8 is neither below 6 nor above 10, so it reaches
            // AvaliacaoAtendimentoPadaria, which lights three stars and returns 3 for
            // Atendimento_Padaria. Numbers below 1 still go to the Caixa method, and numbers above
            // 30 change nothing.
            if (numberStar < 6)
                _avaliable.Atendimento_Caixa = AvaliacaoAtendimentoCaixa(numberStar);
            else if (numberStar >= 6 && numberStar <= 10)
                _avaliable.Atendimento_Padaria = AvaliacaoAtendimentoPadaria(numberStar);
            else if (numberStar >= 11 && numberStar <= 15)
                _avaliable.Atendimento_Acougue = AvaliacaoAtendimentoAcougue(numberStar);
            else if (numberStar >= 16 && numberStar <= 20)
                _avaliable.LimpezaOrganizacao = AvaliacaoLimpezaOrganizacao(numberStar);
            else if (numberStar >= 21 && numberStar <= 25)
                _avaliable.EstruturaLoja = AvaliacaoEstruturaLoja(numberStar);
            else if (numberStar >= 26 && numberStar <= 30)
                _avaliable.AvaliacaoGeral = AvaliacaoGeral(numberStar);
        }

        /// <summary>
        /// Handles the yes/no buttons about finding every product, updating both the record and the
        /// three properties that control the comment box.
        /// </summary>
        private void TapButton(object obj)
        {
            // A button with no parameter does nothing.
            if (obj == null) return;
            // object.Equals on a string parameter compares the text, so only the exact,
            // case-sensitive "Sim" matches.
            if (obj.Equals("Sim"))
            {
                _avaliable.EncontrouTudoProcurava = true;
                IsVisibleEncontrouProduto = false;
                // Clears the comment through its property, so the bound text box is cleared too.
                ComentarioProdutoNaoEncontrado = null;
                // Returns the height to the value it had before "Nao" was tapped.
                AjusteAlturaEncontrouProcurava = "25";
                // Clears any text already copied into the record as well as the property, so
                // nothing stale remains in either place.
                _avaliable.TextoEncontrouTudoProcurava = null;
            }
            else if (obj.Equals("Nao"))
            {
                // Only the flag and the layout change here. The comment text is taken from
                // ComentarioProdutoNaoEncontrado later, when SendAvaluation runs.
                _avaliable.EncontrouTudoProcurava = false;
                IsVisibleEncontrouProduto = true;
                // The larger value makes room for the now visible comment box.
                AjusteAlturaEncontrouProcurava = "100";
            }
        }

        /// <summary>
        /// Relights stars 0 to 4 for tap numbers 1 to 5 and returns how many are lit. From a state
        /// where the lit stars run from the first one upward, each case lights up to the clicked
        /// star and unlights everything after it. StarSource0 is never unlit, so the group never
        /// shows zero stars.
        /// </summary>
        private int AvaliacaoAtendimentoCaixa(int starClicked)
        {
            // A number with no matching case returns this 1 and leaves the stars as they are; this
            // is how Tap values of 0 or below end up here.
            var pLoop = 1;

            switch (starClicked)
            {
                // A tap on the first star. Example: if all five were lit, the StarSource4 block
                // unlights 1 to 4, and the later checks then find those stars already unlit and
                // skip.
                case 1:
                    #region caso estrela 1

                    pLoop = 1;
                    // The Equals guard means an already lit star is not reassigned, so no extra
                    // PropertyChanged fires for it.
                    if (StarSource0.Equals(_DasabilitedStar))
                        StarSource0 = _HabilitedStar;
                    // The checks run from the highest star down, so whichever block matches first
                    // clears everything above star 0. The smaller blocks after it then only catch
                    // states where fewer stars were lit.
                    if (StarSource4.Equals(_HabilitedStar))
                    //desabilita as cinco estrelas, pois habilitou apenas a primeira.
                    {
                        StarSource1 = _DasabilitedStar;
                        StarSource2 = _DasabilitedStar;
                        StarSource3 = _DasabilitedStar;
                        StarSource4 = _DasabilitedStar;
                    }
                    // Reached with StarSource3 still lit only when StarSource4 was not; for
                    // example, a rating of 4 falls here and clears stars 1 to 3.
                    if (StarSource3.Equals(_HabilitedStar))
                    {
                        StarSource3 = _DasabilitedStar;
                        StarSource2 = _DasabilitedStar;
                        StarSource1 = _DasabilitedStar;
                    }
                    if (StarSource2.Equals(_HabilitedStar))
                    {
                        StarSource2 = _DasabilitedStar;
                        StarSource1 = _DasabilitedStar;
                    }
                    // Covers a previous rating of 2, where only stars 0 and 1 were lit.
                    if (StarSource1.Equals(_HabilitedStar))
                    {
                        StarSource1 = _DasabilitedStar;
                    }
                    break;
                #endregion caso estrela 1

                // Second star. Example: moving from 5 to 2 lights 0 and 1 (already lit), then the
                // StarSource4 block unlights 3 and 4, and the StarSource2 check unlights 2,
                // leaving two stars and a return of 2.
                case 2:
                    #region caso estrela 2

                    pLoop = 2;
                    if (StarSource1.Equals(_DasabilitedStar))
                        StarSource1 = _HabilitedStar;
                    if (StarSource0.Equals(_DasabilitedStar))
                        StarSource0 = _HabilitedStar;
                    // Star 2 is not in this block; the StarSource2 check below handles it in every
                    // case.
                    if (StarSource4.Equals(_HabilitedStar))
                    //desabilita apenas as tres estrelas, pois o click ocorreu até a segunda.
                    {
                        StarSource3 = _DasabilitedStar;
                        StarSource4 = _DasabilitedStar;
                    }
                    if (StarSource3.Equals(_HabilitedStar))
                    {
                        StarSource3 = _DasabilitedStar;
                    }
                    if (StarSource2.Equals(_HabilitedStar))
                    {
                        StarSource2 = _DasabilitedStar;
                    }
                    break;
                #endregion caso estrela 2

                // Third star: stars 0 to 2 are lit first, then 3 and 4 are each unlit
                // independently if lit, giving a return of 3.
                case 3:
                    #region caso estrela 3

                    pLoop = 3;
                    if (StarSource2.Equals(_DasabilitedStar))
                        StarSource2 = _HabilitedStar;
                    if (StarSource1.Equals(_DasabilitedStar))
                        StarSource1 = _HabilitedStar;
                    if (StarSource0.Equals(_DasabilitedStar))
                        StarSource0 = _HabilitedStar;
                    if (StarSource3.Equals(_HabilitedStar))
                    {
                        StarSource3 = _DasabilitedStar;
                    }
                    if (StarSource4.Equals(_HabilitedStar))
                    {
                        StarSource4 = _DasabilitedStar;
                    }
                    break;
                #endregion caso estrela 3

                // Fourth star; the method returns 4 for Atendimento_Caixa.
                case 4:
                    #region caso estrela 4

                    pLoop = 4;
                    if (StarSource4.Equals(_DasabilitedStar))
                        StarSource3 = _HabilitedStar;
                    if (StarSource2.Equals(_DasabilitedStar))
                        StarSource2 = _HabilitedStar;
                    if (StarSource1.Equals(_DasabilitedStar))
                        StarSource1 = _HabilitedStar;
                    if (StarSource0.Equals(_DasabilitedStar))
                        StarSource0 = _HabilitedStar;
                    if (StarSource4.Equals(_HabilitedStar))
                    {
                        StarSource4 = _DasabilitedStar;
                    }
                    break;
                #endregion caso estrela 4

                // Fifth star: all five are lit and none cleared, so the return is 5 whatever the
                // previous rating was.
                case 5:
                    #region caso estrela 5 - habilitar todas!
                    pLoop = 5;
                    if (StarSource4.Equals(_DasabilitedStar))
                        StarSource4 = _HabilitedStar;
                    if (StarSource3.Equals(_DasabilitedStar))
                        StarSource3 = _HabilitedStar;
                    if (StarSource2.Equals(_DasabilitedStar))
                        StarSource2 = _HabilitedStar;
                    if (StarSource1.Equals(_DasabilitedStar))
                        StarSource1 = _HabilitedStar;
                    if (StarSource0.Equals(_DasabilitedStar))
                        StarSource0 = _HabilitedStar;

                    break;
                    #endregion caso estrela 5
            }

            // return star's qtd
            return pLoop;
        }

        /// <summary>
        /// Same scheme as the Caixa method, shifted by five. Tap numbers 6 to 10 drive StarSource5
        /// to StarSource9 and return 1 to 5 for Atendimento_Padaria.
        /// </summary>
        private int AvaliacaoAtendimentoPadaria(int starClicked)
        {
            var pLoop = 1;

            switch (starClicked)
            {
                // Tap 6: StarSource5 stays lit and every higher star in the group is cleared by
                // whichever block below matches first.
                case 6:
                    #region case 6 estrela 1
                    // Tap number minus 5 gives the star count: 6 becomes 1.
                    pLoop = 1;
                    if (StarSource5.Equals(_DasabilitedStar))
                        StarSource5 = _HabilitedStar;
                    // Starting from a rating of 5, this block clears all four upper stars, and the
                    // three checks below then find nothing left to clear.
                    if (StarSource9.Equals(_HabilitedStar))
                    //desabilita as cinco estrelas, pois habilitou apenas a primeira.
                    {
                        StarSource9 = _DasabilitedStar;
                        StarSource8 = _DasabilitedStar;
                        StarSource7 = _DasabilitedStar;
                        StarSource6 = _DasabilitedStar;
                    }
                    if (StarSource8.Equals(_HabilitedStar))
                    {
                        StarSource8 = _DasabilitedStar;
                        StarSource7 = _DasabilitedStar;
                        StarSource6 = _DasabilitedStar;
                    }
                    if (StarSource7.Equals(_HabilitedStar))
                    {
                        StarSource7 = _DasabilitedStar;
                        StarSource6 = _DasabilitedStar;
                    }
                    if (StarSource6.Equals(_HabilitedStar))
                    {
                        StarSource6 = _DasabilitedStar;
                    }
                    break;

                #endregion endregion case 6 estrela 1
                // Tap 7: lights StarSource5 and StarSource6. Example: from a rating of 4,
                // StarSource9 is unlit, so the StarSource8 block clears 8 and 7, leaving 2.
                case 7:
                    #region case 7 estrela 2
                    pLoop = 2;
                    if (StarSource6.Equals(_DasabilitedStar))
                        StarSource6 = _HabilitedStar;
                    if (StarSource5.Equals(_DasabilitedStar))
                        StarSource5 = _HabilitedStar;

                    if (StarSource9.Equals(_HabilitedStar))
                    //desabilita apenas as tres estrelas, pois o click ocorreu até a segunda.
                    {
                        StarSource9 = _DasabilitedStar;
                        StarSource8 = _DasabilitedStar;
                        StarSource7 = _DasabilitedStar;
                    }
                    if (StarSource8.Equals(_HabilitedStar))
                    {
                        StarSource8 = _DasabilitedStar;
                        StarSource7 = _DasabilitedStar;
                    }
                    if (StarSource7.Equals(_HabilitedStar))
                    {
                        StarSource7 = _DasabilitedStar;
                    }
                    break;

                #endregion case 7 estrela 2
                // Tap 8: lights StarSource5 to StarSource7 and returns 3; the checks on 9 and 8
                // below are independent, so both are cleared if lit.
                case 8:
                    #region case 8 estrela 3
                    pLoop = 3;

                    if (StarSource7.Equals(_DasabilitedStar))
                        StarSource7 = _HabilitedStar;
                    if (StarSource6.Equals(_DasabilitedStar))
                        StarSource6 = _HabilitedStar;
                    if (StarSource5.Equals(_DasabilitedStar))
                        StarSource5 = _HabilitedStar;

                    // Only the two stars above the clicked one need checking, because the lighting
                    // steps above already covered StarSource5 to StarSource7.
                    if (StarSource9.Equals(_HabilitedStar))
                    {
                        StarSource9 = _DasabilitedStar;
                    }
                    if (StarSource8.Equals(_HabilitedStar))
                    {
                        StarSource8 = _DasabilitedStar;
                    }
                    break;

                #endregion case 8 estrela 3
                // Tap 9: lights StarSource5 to StarSource8 and clears StarSource9 if it was lit,
                // returning 4.
                case 9:
                    #region case 9 estrela 4
                    pLoop = 4;

                    if (StarSource8.Equals(_DasabilitedStar))
                        StarSource8 = _HabilitedStar;
                    if (StarSource7.Equals(_DasabilitedStar))
                        StarSource7 = _HabilitedStar;
                    if (StarSource6.Equals(_DasabilitedStar))
                        StarSource6 = _HabilitedStar;
                    if (StarSource5.Equals(_DasabilitedStar))
                        StarSource5 = _HabilitedStar;

                    if (StarSource9.Equals(_HabilitedStar))
                    {
                        StarSource9 = _DasabilitedStar;
                    }
                    break;

                #endregion case 9 estrela 4
                // Tap 10: lights the whole group with no clearing, returning 5.
                case 10:
                    #region case 10 estrela 5 - habilitar todas!
                    pLoop = 5;

                    if (StarSource9.Equals(_DasabilitedStar))
                        StarSource9 = _HabilitedStar;
                    if (StarSource8.Equals(_DasabilitedStar))
                        StarSource8 = _HabilitedStar;
                    if (StarSource7.Equals(_DasabilitedStar))
                        StarSource7 = _HabilitedStar;
                    if (StarSource6.Equals(_DasabilitedStar))
                        StarSource6 = _HabilitedStar;
                    if (StarSource5.Equals(_DasabilitedStar))
                        StarSource5 = _HabilitedStar;

                    break;

                #endregion case 10 estrela 5 - habilitar todas!
            }
            // Returns the count chosen by the matching case, or 1 for a number outside 6 to 10.
            return pLoop;
        }

        /// <summary>
        /// Tap numbers 11 to 15 set StarSource10 to StarSource14 and return 1 to 5 for
        /// Atendimento_Acougue, lighting up to the clicked star and clearing the rest. StarSource10
        /// is never unlit here.
        /// </summary>
        private int AvaliacaoAtendimentoAcougue(int starClicked)
        {
            var pLoop = 1;
            switch (starClicked)
            {
                // Tap 11 sets the rating to 1. The four checks below clear whatever upper stars
                // are lit, starting from the highest.
                case 11:
                    #region case 11 estrela 1
                    pLoop = 1;
                    if (StarSource10.Equals(_DasabilitedStar))
                        StarSource10 = _HabilitedStar;
                    // With all five lit, this block alone clears the group down to StarSource10.
                    if (StarSource14.Equals(_HabilitedStar))
                    //desabilita as cinco estrelas, pois habilitou apenas a primeira.
                    {
                        StarSource14 = _DasabilitedStar;
                        StarSource13 = _DasabilitedStar;
                        StarSource12 = _DasabilitedStar;
                        StarSource11 = _DasabilitedStar;
                    }
                    if (StarSource13.Equals(_HabilitedStar))
                    {
                        StarSource13 = _DasabilitedStar;
                        StarSource12 = _DasabilitedStar;
                        StarSource11 = _DasabilitedStar;
                    }
                    if (StarSource12.Equals(_HabilitedStar))
                    {
                        StarSource12 = _DasabilitedStar;
                        StarSource11 = _DasabilitedStar;
                    }
                    if (StarSource11.Equals(_HabilitedStar))
                    {
                        StarSource11 = _DasabilitedStar;
                    }
                    break;
                #endregion case 11 estrela 1
                // Tap 12: lights StarSource10 and StarSource11. Example: from 3 stars,
                // StarSource13 and StarSource14 are unlit, so only the StarSource12 check fires,
                // and 2 stars remain.
                case 12:
                    #region case 12 estrela 2
                    pLoop = 2;

                    if (StarSource11.Equals(_DasabilitedStar))
                        StarSource11 = _HabilitedStar;
                    if (StarSource10.Equals(_DasabilitedStar))
                        StarSource10 = _HabilitedStar;

                    if (StarSource14.Equals(_HabilitedStar))
                    //desabilita apenas as tres estrelas, pois o click ocorreu até a segunda.
                    {
                        StarSource14 = _DasabilitedStar;
                        StarSource13 = _DasabilitedStar;
                        StarSource12 = _DasabilitedStar;
                    }
                    if (StarSource13.Equals(_HabilitedStar))
                    {
                        StarSource13 = _DasabilitedStar;
                        StarSource12 = _DasabilitedStar;
                    }
                    if (StarSource12.Equals(_HabilitedStar))
                    {
                        StarSource12 = _DasabilitedStar;
                    }
                    break;

                #endregion case 12 estrela 2
                // Tap 13: three lit stars, with StarSource13 and StarSource14 each cleared on its
                // own if lit.
                case 13:
                    #region case 13 estrela 3
                    pLoop = 3;
                    if (StarSource12.Equals(_DasabilitedStar))
                        StarSource12 = _HabilitedStar;
                    if (StarSource11.Equals(_DasabilitedStar))
                        StarSource11 = _HabilitedStar;
                    if (StarSource10.Equals(_DasabilitedStar))
                        StarSource10 = _HabilitedStar;

                    if (StarSource14.Equals(_HabilitedStar))
                    {
                        StarSource14 = _DasabilitedStar;
                    }
                    if (StarSource13.Equals(_HabilitedStar))
                    {
                        StarSource13 = _DasabilitedStar;
                    }
                    break;

                #endregion case 13 estrela 3
                // Tap 14: four lit stars; only StarSource14 can still need clearing.
                case 14:
                    #region case 14 estrela 4
                    pLoop = 4;
                    if (StarSource13.Equals(_DasabilitedStar))
                        StarSource13 = _HabilitedStar;
                    if (StarSource12.Equals(_DasabilitedStar))
                        StarSource12 = _HabilitedStar;
                    if (StarSource11.Equals(_DasabilitedStar))
                        StarSource11 = _HabilitedStar;
                    if (StarSource10.Equals(_DasabilitedStar))
                        StarSource10 = _HabilitedStar;

                    if (StarSource14.Equals(_HabilitedStar))
                    {
                        StarSource14 = _DasabilitedStar;
                    }
                    break;

                #endregion case 14 estrela 4
                // Tap 15: every star in the group is lit and the return is 5.
                case 15:
                    #region case 15 estrela 5 - habilitar todas!
                    pLoop = 5;
                    if (StarSource14.Equals(_DasabilitedStar))
                        StarSource14 = _HabilitedStar;
                    if (StarSource13.Equals(_DasabilitedStar))
                        StarSource13 = _HabilitedStar;
                    if (StarSource12.Equals(_DasabilitedStar))
                        StarSource12 = _HabilitedStar;
                    if (StarSource11.Equals(_DasabilitedStar))
                        StarSource11 = _HabilitedStar;
                    if (StarSource10.Equals(_DasabilitedStar))
                        StarSource10 = _HabilitedStar;
                    break;

                #endregion case 15 estrela 5 - habilitar todas!
            }
            // A number outside 11 to 15 keeps the default 1.
            return pLoop;
        }

        /// <summary>
        /// Tap numbers 16 to 20 drive StarSource15 to StarSource19 and return the
        /// LimpezaOrganizacao rating. Tap number minus 15 gives the star count.
        /// </summary>
        private int AvaliacaoLimpezaOrganizacao(int starClicked)
        {
            var pLoop = 1;
            switch (starClicked)
            {
                // Tap 16: rating 1; StarSource15 is lit, and the cascade below clears the upper
                // four according to how many were lit.
                case 16:
                    #region case 16 estrela 1
                    pLoop = 1;
                    if (StarSource15.Equals(_DasabilitedStar))
                        StarSource15 = _HabilitedStar;
                    // From a rating of 5, everything above StarSource15 is cleared here, before
                    // the smaller checks run.
                    if (StarSource19.Equals(_HabilitedStar))
                    //desabilita as cinco estrelas, pois habilitou apenas a primeira.
                    {
                        StarSource19 = _DasabilitedStar;
                        StarSource18 = _DasabilitedStar;
                        StarSource17 = _DasabilitedStar;
                        StarSource16 = _DasabilitedStar;
                    }
                    if (StarSource18.Equals(_HabilitedStar))
                    {
                        StarSource18 = _DasabilitedStar;
                        StarSource17 = _DasabilitedStar;
                        StarSource16 = _DasabilitedStar;
                    }
                    if (StarSource17.Equals(_HabilitedStar))
                    {
                        StarSource17 = _DasabilitedStar;
                        StarSource16 = _DasabilitedStar;
                    }
                    if (StarSource16.Equals(_HabilitedStar))
                    {
                        StarSource16 = _DasabilitedStar;
                    }
                    break;
                #endregion case 16 estrela 1
                // Tap 17: rating 2. Example: from 5, the StarSource19 block clears 19, 18 and 17;
                // the two checks after it then find those stars unlit.
                case 17:
                    #region case 17 estrela 2
                    pLoop = 2;

                    if (StarSource16.Equals(_DasabilitedStar))
                        StarSource16 = _HabilitedStar;
                    if (StarSource15.Equals(_DasabilitedStar))
                        StarSource15 = _HabilitedStar;

                    if (StarSource19.Equals(_HabilitedStar))
                    //desabilita apenas as tres estrelas, pois o click ocorreu até a segunda.
                    {
                        StarSource19 = _DasabilitedStar;
                        StarSource18 = _DasabilitedStar;
                        StarSource17 = _DasabilitedStar;
                    }
                    if (StarSource18.Equals(_HabilitedStar))
                    {
                        StarSource18 = _DasabilitedStar;
                        StarSource17 = _DasabilitedStar;
                    }
                    if (StarSource17.Equals(_HabilitedStar))
                    {
                        StarSource17 = _DasabilitedStar;
                    }
                    break;

                #endregion case 17 estrela 2
                // Tap 18: rating 3. StarSource19 and StarSource18 are each cleared if lit.
                case 18:
                    #region case 18 estrela 3
                    pLoop = 3;
                    if (StarSource17.Equals(_DasabilitedStar))
                        StarSource17 = _HabilitedStar;
                    if (StarSource16.Equals(_DasabilitedStar))
                        StarSource16 = _HabilitedStar;
                    if (StarSource15.Equals(_DasabilitedStar))
                        StarSource15 = _HabilitedStar;

                    if (StarSource19.Equals(_HabilitedStar))
                    {
                        StarSource19 = _DasabilitedStar;
                    }
                    if (StarSource18.Equals(_HabilitedStar))
                    {
                        StarSource18 = _DasabilitedStar;
                    }
                    break;

                #endregion case 18 estrela 3
                // Tap 19: rating 4; only the top star of the group can be left to clear.
                case 19:
                    #region case 19 estrela 4
                    pLoop = 4;

                    if (StarSource18.Equals(_DasabilitedStar))
                        StarSource18 = _HabilitedStar;
                    if (StarSource17.Equals(_DasabilitedStar))
                        StarSource17 = _HabilitedStar;
                    if (StarSource16.Equals(_DasabilitedStar))
                        StarSource16 = _HabilitedStar;
                    if (StarSource15.Equals(_DasabilitedStar))
                        StarSource15 = _HabilitedStar;

                    if (StarSource19.Equals(_HabilitedStar))
                    {
                        StarSource19 = _DasabilitedStar;
                    }
                    break;

                #endregion case 19 estrela 4
                // Tap 20: rating 5, all stars lit and nothing cleared.
                case 20:
                    #region case 20 estrela 5 - habilitar todas!
                    pLoop = 5;

                    if (StarSource19.Equals(_DasabilitedStar))
                        StarSource19 = _HabilitedStar;
                    if (StarSource18.Equals(_DasabilitedStar))
                        StarSource18 = _HabilitedStar;
                    if (StarSource17.Equals(_DasabilitedStar))
                        StarSource17 = _HabilitedStar;
                    if (StarSource16.Equals(_DasabilitedStar))
                        StarSource16 = _HabilitedStar;
                    if (StarSource15.Equals(_DasabilitedStar))
                        StarSource15 = _HabilitedStar;
                    break;

                #endregion case 20 estrela 5 - habilitar todas!
            }
            // Returns the chosen count, or 1 when no case matched.
            return pLoop;
        }

        /// <summary>
        /// Tap numbers 21 to 25 set StarSource20 to StarSource24 and give the EstruturaLoja rating
        /// as tap number minus 20. StarSource20 stays lit in every case.
        /// </summary>
        private int AvaliacaoEstruturaLoja(int starClicked)
        {
            var pLoop = 1;
            switch (starClicked)
            {
                // Tap 21: rating 1; the descending checks below clear the lit stars above
                // StarSource20.
                case 21:
                    #region case 21 estrela 1
                    pLoop = 1;
                    if (StarSource20.Equals(_DasabilitedStar))
                        StarSource20 = _HabilitedStar;
                    if (StarSource24.Equals(_HabilitedStar))
                    //desabilita as cinco estrelas, pois habilitou apenas a primeira.
                    {
                        StarSource24 = _DasabilitedStar;
                        StarSource23 = _DasabilitedStar;
                        StarSource22 = _DasabilitedStar;
                        StarSource21 = _DasabilitedStar;
                    }
                    if (StarSource23.Equals(_HabilitedStar))
                    {
                        StarSource23 = _DasabilitedStar;
                        StarSource22 = _DasabilitedStar;
                        StarSource21 = _DasabilitedStar;
                    }
                    if (StarSource22.Equals(_HabilitedStar))
                    {
                        StarSource22 = _DasabilitedStar;
                        StarSource21 = _DasabilitedStar;
                    }
                    if (StarSource21.Equals(_HabilitedStar))
                    {
                        StarSource21 = _DasabilitedStar;
                    }
                    break;
                #endregion case 21 estrela 1
                // Tap 22: rating 2. Example: from 4 stars, StarSource24 is unlit, so the
                // StarSource23 block clears 23 and 22.
                case 22:
                    #region case 22 estrela 2
                    pLoop = 2;

                    if (StarSource21.Equals(_DasabilitedStar))
                        StarSource21 = _HabilitedStar;
                    if (StarSource20.Equals(_DasabilitedStar))
                        StarSource20 = _HabilitedStar;

                    if (StarSource24.Equals(_HabilitedStar))
                    //desabilita apenas as tres estrelas, pois o click ocorreu até a segunda.
                    {
                        StarSource24 = _DasabilitedStar;
                        StarSource23 = _DasabilitedStar;
                        StarSource22 = _DasabilitedStar;
                    }
                    if (StarSource23.Equals(_HabilitedStar))
                    {
                        StarSource23 = _DasabilitedStar;
                        StarSource22 = _DasabilitedStar;
                    }
                    if (StarSource22.Equals(_HabilitedStar))
                    {
                        StarSource22 = _DasabilitedStar;
                    }
                    break;

                #endregion case 22 estrela 2
                // Tap 23: rating 3, clearing StarSource24 and StarSource23 independently.
                case 23:
                    #region case 23 estrela 3
                    pLoop = 3;
                    if (StarSource22.Equals(_DasabilitedStar))
                        StarSource22 = _HabilitedStar;
                    if (StarSource21.Equals(_DasabilitedStar))
                        StarSource21 = _HabilitedStar;
                    if (StarSource20.Equals(_DasabilitedStar))
                        StarSource20 = _HabilitedStar;

                    if (StarSource24.Equals(_HabilitedStar))
                    {
                        StarSource24 = _DasabilitedStar;
                    }
                    if (StarSource23.Equals(_HabilitedStar))
                    {
                        StarSource23 = _DasabilitedStar;
                    }
                    break;

                #endregion case 23 estrela 3
                // Tap 24: rating 4, with StarSource24 cleared if lit.
                case 24:
                    #region case 24 estrela 4
                    pLoop = 4;

                    if (StarSource23.Equals(_DasabilitedStar))
                        StarSource23 = _HabilitedStar;
                    if (StarSource22.Equals(_DasabilitedStar))
                        StarSource22 = _HabilitedStar;
                    if (StarSource21.Equals(_DasabilitedStar))
                        StarSource21 = _HabilitedStar;
                    if (StarSource20.Equals(_DasabilitedStar))
                        StarSource20 = _HabilitedStar;

                    if (StarSource24.Equals(_HabilitedStar))
                    {
                        StarSource24 = _DasabilitedStar;
                    }
                    break;

                #endregion case 24 estrela 4
                // Tap 25: rating 5, lighting all five.
                case 25:
                    #region case 25 estrela 5 - habilitar todas!
                    pLoop = 5;

                    if (StarSource24.Equals(_DasabilitedStar))
                        StarSource24 = _HabilitedStar;
                    if (StarSource23.Equals(_DasabilitedStar))
                        StarSource23 = _HabilitedStar;
                    if (StarSource22.Equals(_DasabilitedStar))
                        StarSource22 = _HabilitedStar;
                    if (StarSource21.Equals(_DasabilitedStar))
                        StarSource21 = _HabilitedStar;
                    if (StarSource20.Equals(_DasabilitedStar))
                        StarSource20 = _HabilitedStar;
                    break;

                #endregion case 25 estrela 5 - habilitar todas!
            }
            // Returns the chosen count, or 1 for numbers outside 21 to 25.
            return pLoop;
        }

        /// <summary>
        /// Tap numbers 26 to 30 set StarSource25 to StarSource29 and give the AvaliacaoGeral rating
        /// as tap number minus 25, using the same light-then-clear steps as the other groups.
        /// </summary>
        private int AvaliacaoGeral(int starClicked)
        {
            var pLoop = 1;
            switch (starClicked)
            {
                // Tap 26: rating 1. StarSource25 is lit and the cascade clears the rest.
                case 26:
                    #region case 26 estrela 1
                    pLoop = 1;
                    if (StarSource25.Equals(_DasabilitedStar))
                        StarSource25 = _HabilitedStar;
                    if (StarSource29.Equals(_HabilitedStar))
                    //desabilita as cinco estrelas, pois habilitou apenas a primeira.
                    {
                        StarSource29 = _DasabilitedStar;
                        StarSource28 = _DasabilitedStar;
                        StarSource27 = _DasabilitedStar;
                        StarSource26 = _DasabilitedStar;
                    }
                    if (StarSource28.Equals(_HabilitedStar))
                    {
                        StarSource28 = _DasabilitedStar;
                        StarSource27 = _DasabilitedStar;
                        StarSource26 = _DasabilitedStar;
                    }
                    if (StarSource27.Equals(_HabilitedStar))
                    {
                        StarSource27 = _DasabilitedStar;
                        StarSource26 = _DasabilitedStar;
                    }
                    if (StarSource26.Equals(_HabilitedStar))
                    {
                        StarSource26 = _DasabilitedStar;
                    }
                    break;
                #endregion case 26 estrela 1
                // Tap 27: rating 2. Example: from 3 stars, only the StarSource27 check fires,
                // leaving StarSource25 and StarSource26 lit.
                case 27:
                    #region case 27 estrela 2
                    pLoop = 2;

                    if (StarSource26.Equals(_DasabilitedStar))
                        StarSource26 = _HabilitedStar;
                    if (StarSource25.Equals(_DasabilitedStar))
                        StarSource25 = _HabilitedStar;

                    if (StarSource29.Equals(_HabilitedStar))
                    //desabilita apenas as tres estrelas, pois o click ocorreu até a segunda.
                    {
                        StarSource29 = _DasabilitedStar;
                        StarSource28 = _DasabilitedStar;
                        StarSource27 = _DasabilitedStar;
                    }
                    if (StarSource28.Equals(_HabilitedStar))
                    {
                        StarSource28 = _DasabilitedStar;
                        StarSource27 = _DasabilitedStar;
                    }
                    if (StarSource27.Equals(_HabilitedStar))
                    {
                        StarSource27 = _DasabilitedStar;
                    }
                    break;

                #endregion case 27 estrela 2
                // Tap 28: rating 3, with StarSource29 and StarSource28 each cleared if lit.
                case 28:
                    #region case 28 estrela 3
                    pLoop = 3;
                    if (StarSource27.Equals(_DasabilitedStar))
                        StarSource27 = _HabilitedStar;
                    if (StarSource26.Equals(_DasabilitedStar))
                        StarSource26 = _HabilitedStar;
                    if (StarSource25.Equals(_DasabilitedStar))
                        StarSource25 = _HabilitedStar;

                    if (StarSource29.Equals(_HabilitedStar))
                    {
                        StarSource29 = _DasabilitedStar;
                    }
                    if (StarSource28.Equals(_HabilitedStar))
                    {
                        StarSource28 = _DasabilitedStar;
                    }
                    break;

                #endregion case 28 estrela 3
                // Tap 29: rating 4; only StarSource29 may still need clearing.
                case 29:
                    #region case 29 estrela 4
                    pLoop = 4;

                    if (StarSource28.Equals(_DasabilitedStar))
                        StarSource28 = _HabilitedStar;
                    if (StarSource27.Equals(_DasabilitedStar))
                        StarSource27 = _HabilitedStar;
                    if (StarSource26.Equals(_DasabilitedStar))
                        StarSource26 = _HabilitedStar;
                    if (StarSource25.Equals(_DasabilitedStar))
                        StarSource25 = _HabilitedStar;

                    if (StarSource29.Equals(_HabilitedStar))
                    {
                        StarSource29 = _DasabilitedStar;
                    }
                    break;

                #endregion case 29 estrela 4
                // Tap 30: rating 5, all five lit.
                case 30:
                    #region case 30 estrela 5 - habilitar todas!
                    pLoop = 5;

                    if (StarSource29.Equals(_DasabilitedStar))
                        StarSource29 = _HabilitedStar;
                    if (StarSource28.Equals(_DasabilitedStar))
                        StarSource28 = _HabilitedStar;
                    if (StarSource27.Equals(_DasabilitedStar))
                        StarSource27 = _HabilitedStar;
                    if (StarSource26.Equals(_DasabilitedStar))
                        StarSource26 = _HabilitedStar;
                    if (StarSource25.Equals(_DasabilitedStar))
                        StarSource25 = _HabilitedStar;
                    break;

                #endregion case 30 estrela 5 - habilitar todas!
            }
            // Returns the chosen count, or 1 for numbers outside 26 to 30.
            return pLoop;
        }

        /// <summary>
        /// Sends the rating in several awaited steps: post the Avaliable record, show a toast, call
        /// ShowMainPage, post the StatEvaluation, then request points. Because the method is async
        /// void, callers cannot await it. The later steps still run after ShowMainPage, reading the
        /// same _avaliable.
        /// </summary>
        public async void SendAvaluation()
        {
            // Comment text is taken at send time, so whatever the box holds now goes out, or null
            // after a "Sim".
            _avaliable.TextoEncontrouTudoProcurava = ComentarioProdutoNaoEncontrado;
            // The additional comment goes into Observacao, which the statistic below reuses.
            _avaliable.Observacao = ComentarioAdicional;
            // The date is sent as a formatted string, with the 24-hour clock hour.
            _avaliable.Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            //to make the object with data to send to webapi
            await _avaliableApi.SetAvaliable(App.CurrentConfiguration.WebApiAddress, _avaliable);

            //send notification
            await _notificator.Notify(ToastNotificationType.Success, AppResources.apptitle_message, AppResources.tks_make_avaliation_starcontrol, TimeSpan.FromSeconds(3));



            //return to previous page!
            OnBackButtonPressed();

            //generate points for avaliable page action: 4
            var currentUser = App.DatabaseUser.GetItems().FirstOrDefault();
            // These defaults are sent when no user is stored: age 0, id 0, gender null.
            var age = 0;
            var idUser = 0;
            string genderUser = null;
            // FirstOrDefault returns null on an empty table, so this guard keeps the statistic
            // from throwing and also decides whether points are requested at the end.
            if (currentUser != null)
            {
                // Only years are compared. A birth year 34 years before the current one gives -34,
                // which the next step turns into 34, so month and day do not change the result.
                age = currentUser.BirthDate.Year - DateTime.Now.Year;
                // A positive difference is kept as it is; only negative results are flipped.
                if (age < 0)
                {
                    age = Math.Abs(age);
                }

                // The same IDClient is used again for the points request below.
                idUser = currentUser.IDClient;
                genderUser = currentUser.Sex;
            }

            // The statistic repeats the six ratings from _avaliable and adds a fixed question text
            // for each field. The Date and Hour fields both receive DateTime.Now, read separately.
            _statEvaluation = new StatEvaluation
            {
                IDUser = idUser,
                Date = DateTime.Now,
                Hour = DateTime.Now,
                AgeUser = age,
                Gender = genderUser,
                AttendanceBakery = _avaliable.Atendimento_Padaria,
                AttendanceButchery = _avaliable.Atendimento_Acougue,
                AttendanceCashier = _avaliable.Atendimento_Caixa,
                CleaningOrganization = _avaliable.LimpezaOrganizacao,
                GeneralEvaluation = _avaliable.AvaliacaoGeral,
                Observation = _avaliable.Observacao,
                ProductNotFound = _avaliable.TextoEncontrouTudoProcurava,
                StoreStructure = _avaliable.EstruturaLoja,
                QuestionAttendanceBakery = "Atendimento ao cliente na Padaria",
                QuestionAttendanceButchery = "Atendimento ao cliente no Açougue",
                QuestionAttendanceCashier = "Atendimento ao cliente no Caixa",
                QuestionCleaningOrganization = "Limpeza e organização",
                QuestionFoundEverything = "Encontrou tudo que procurava",
                QuestionGeneralEvaluation = "Avaliação geral",
                QuestionObservation = "comentários adicionais",
                QuestionProductNotFound = "Conte-nos quais produtos não encontrou",
                QuestionStoreStructure = "Estrutura de loja"
            };
            // The boolean flag is sent as a one-letter text: "N" by default, replaced with "S"
            // when everything was found.
            _statEvaluation.FoundEverything = "N";
            if (_avaliable.EncontrouTudoProcurava)
            {
                _statEvaluation.FoundEverything = "S";
            }

            // The code reads the key saved as "Qrcode" in the application's Properties and turns
            // its value into a string.
            var qrCode = App.Current.Properties["Qrcode"].ToString();

            // An empty value is replaced with "NoQRCode", so the API always receives a non-empty
            // code.
            if (string.IsNullOrEmpty(qrCode))
            {
                qrCode = "NoQRCode";
            }

            // send statistic on Stat Evaluation
            await _avaliableApi.SendAvaliableStatistic(App.CurrentConfiguration.WebApiAddress, qrCode, _statEvaluation);


            //generate points for avaliable page action: 4
            if (currentUser != null)
            {
                // Points are requested only for a stored user, and with that user's IDClient
                // rather than the record's IDUser.
                var actionsForGeneratePoints = new ActionParametersList();
                var generatePoints = new MyPoints();
                // ElementAt is zero-based, so this takes the fifth entry of actionList.
                var idAction = actionsForGeneratePoints.actionList.ElementAt(4); //action: 4
                // This is the last awaited call, so the points request starts only after the
                // statistic has been posted.
                await generatePoints.GeneratePoints(App.CurrentConfiguration.WebApiAddress, idAction, currentUser.IDClient);
            }

        }

        /// <summary>
        /// Metodid ned OnBackButtonPressed to simulate back button click
        /// </summary>
        /// <returns></returns>
        protected bool OnBackButtonPressed()
        {
            // Calls App.Current.ShowMainPage directly, since this view model is not a Page. The
            // result is always true.
            App.Current.ShowMainPage();
            return true;
        }

        /// <summary>
        /// Metodo responsável POR Inserir nomestore no message (avalialble)
        /// </summary>
        private async void InitNameStoreToMessage()
        {
            // Holds the code that is passed to GetNameStore to look up the store name.
            string strQRcodeRead;

            try
            {
                // The key is the same one SendAvaluation reads later when posting the statistic.
                strQRcodeRead = App.Current.Properties["Qrcode"].ToString();
            }
            catch (Exception)
            {
                // A missing key or null value leaves an empty code, which is still passed to the
                // web API.
                strQRcodeRead = "";
            }


            // Assigning through the property notifies the view even when the API result is empty
            // and is about to be replaced.
            NameStore = await _avaliableApi.GetNameStore(App.CurrentConfiguration.WebApiAddress, strQRcodeRead);
            // A null or empty name from the API is replaced with the fixed name on the next line,
            // which raises a second notification.
            if (string.IsNullOrEmpty(_nameStore))
            {
                NameStore = "Mercado Modelo";
            }

        }

        /// <summary>
        /// Metodo responsável por habilitar o inicio da app starcontrol
        /// </summary>
        private async void InitStar(int idUser)
        {
            // When the ids match, the method lights the first star of each group and sets all
            // ratings to 1; otherwise it shows an error toast and leaves the stars unset.
            if (idUser == _avaliable.IDUser)
            {
                #region habilitar a primeira estrela de cada componente
                // Each group gets the same pattern: its first star lit and the other four unlit,
                // matching a rating of 1.
                StarSource0 = _HabilitedStar;
                StarSource1 = _DasabilitedStar;
                StarSource2 = _DasabilitedStar;
                StarSource3 = _DasabilitedStar;
                StarSource4 = _DasabilitedStar;

                StarSource5 = _HabilitedStar;
                StarSource6 = _DasabilitedStar;
                StarSource7 = _DasabilitedStar;
                StarSource8 = _DasabilitedStar;
                StarSource9 = _DasabilitedStar;

                StarSource10 = _HabilitedStar;
                StarSource11 = _DasabilitedStar;
                StarSource12 = _DasabilitedStar;
                StarSource13 = _DasabilitedStar;
                StarSource14 = _DasabilitedStar;

                StarSource15 = _HabilitedStar;
                StarSource16 = _DasabilitedStar;
                StarSource17 = _DasabilitedStar;
                StarSource18 = _DasabilitedStar;
                StarSource19 = _DasabilitedStar;

                StarSource20 = _HabilitedStar;
                StarSource21 = _DasabilitedStar;
                StarSource22 = _DasabilitedStar;
                StarSource23 = _DasabilitedStar;
                StarSource24 = _DasabilitedStar;

                StarSource25 = _HabilitedStar;
                StarSource26 = _DasabilitedStar;
                StarSource27 = _DasabilitedStar;
                StarSource28 = _DasabilitedStar;
                StarSource29 = _DasabilitedStar;
                #endregion
                // Start the 1st avaliation value with "the slightest satisfied"
                _avaliable.Atendimento_Caixa = 1;
                // Every rating starts at 1, so a group the user never taps is sent as 1,
                // consistent with its lit first star.
                _avaliable.Atendimento_Padaria = 1;
                _avaliable.Atendimento_Acougue = 1;
                _avaliable.LimpezaOrganizacao = 1;
                _avaliable.EstruturaLoja = 1;
                _avaliable.AvaliacaoGeral = 1;
                // Starts as found-everything, matching the hidden comment box; only a "Nao" tap
                // sets it to false.
                _avaliable.EncontrouTudoProcurava = true;
            }
            else
            {
                //send notification
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.error_at_send_search_data_starcontrol, TimeSpan.FromSeconds(3));

            }
        }

        /// <summary>
        /// The annotation marks this method for tooling as the property-change raiser.
        /// [CallerMemberName] fills the name when a caller omits it, though every property here
        /// passes its name explicitly.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers the null-conditional call does nothing, so setting properties
            // before the view binds is harmless.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
