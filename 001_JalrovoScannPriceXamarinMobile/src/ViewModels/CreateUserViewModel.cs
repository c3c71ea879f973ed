/*
 * Backs the user registration and profile-edit form. Each form field is a property that raises
 * PropertyChanged, and the CPF, phone and CEP setters reformat input as it is typed. A CEP lookup
 * fills in the address fields. Constructors resolve services from Xamarin.Forms DependencyService,
 * and most of them prefill the form from the first locally stored user through LoadUser. Save
 * builds a User from the form or from a Facebook-supplied object. It then inserts through the web
 * API and the local database when ID is 0, and updates both otherwise. The busy flag behind
 * IsProcessingRegister is static, so every instance shares it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.Helper;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.CEP;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.User;
using Xamarin.Forms;


namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class CreateUserViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public INavigationService _navigation;
        public readonly IMessageService _messageServices;
        private IUserApi _userApi;
        private int _id;
        private string _name;
        private string _cellPhone;
        private string _sex;
        private string _cpf;
        private ICepApi _cepApi;
        private string _senha;
        private int _sexIndex;
        private string _cep;
        private string _state;
        private string _number;
        private string _city;
        private string _neighborhood;
        private string _street;
        private DateTime _birthDate;
        private string _email;
        private DateTime _birthRegister;
        private int _idClient;
        private IToastNotificator _notificator;
        private bool _isVisibleBtnFB;
        /// <summary>
        /// Static, so one instance's Save in progress, or LoginFB having set it, makes Save on any
        /// instance return at its guard until something sets it back to false.
        /// </summary>
        private static bool _isProcessingRegister;
        /// <summary>
        /// Set only by the two email/senha constructors. When true, Save skips the password-length
        /// check and does not stop a new insert when the e-mail already exists.
        /// </summary>
        private bool _fromFB;
        /// <summary>
        /// Maps the picker index to the stored sex code. SexIndex -1 means nothing selected, and
        /// Save then stores null without a lookup. LoadUser maps back with null→-1, "M"→0 and
        /// anything else→1, so a user saved with index 2 (null) reloads as -1.
        /// </summary>
        private Dictionary<int, string> _sexDictionary;
        private bool _acceptsToReceiveNotifications;
        private long _facebookID;
        private const int Limit = 15;
        /// <summary>
        /// Caps both the CPF and the CellPhone setters at 15 characters.
        /// </summary>
        private const int LimitCpf = 15;
        /// <summary>
        /// CEP values of 10 or more characters lose their last character in the CEP setter.
        /// </summary>
        private const int LimitCEP = 10;


        /// <summary>
        /// Expression-bodied, so each read creates a new Command. The command parameter reaches
        /// Save as userFromFB, which is null when the view binds no parameter.
        /// </summary>
        public ICommand SaveCommand => new Command(Save);

        public ICommand LoginFBCommand => new Command(LoginFB);

        /// <summary>
        /// Sets the shared busy flag after navigating, so Save returns immediately while the
        /// LoginFacebook page flow is under way, until the flag is cleared.
        /// </summary>
        public void LoginFB(object obj)
        {
            _navigation.NavigateTo(new LoginFacebook());
            IsProcessingRegister = true;
        }

        /// <summary>
        /// Does not read the local database or prefill the form. SexIndex keeps its default 0
        /// instead of -1, so Save would map it to "M" unless the view changes it.
        /// </summary>
        public CreateUserViewModel()
        {
            _birthDate = Constants.MinBirthDate;
            _sexDictionary = new Dictionary<int, string>
            {
                {0, "M"},
                {1, "F"},
                {2, null}
            };
            _navigation = Xamarin.Forms.DependencyService.Get<INavigationService>();
            _messageServices = Xamarin.Forms.DependencyService.Get<IMessageService>();
            _userApi = Xamarin.Forms.DependencyService.Get<IUserApi>();
            _notificator = Xamarin.Forms.DependencyService.Get<IToastNotificator>();
            AcceptsToReceiveNotifications = true;
            _cepApi = Xamarin.Forms.DependencyService.Get<ICepApi>();
        }

        /// <summary>
        /// Starts an empty form with no sex selected and the Facebook button shown, without reading
        /// the local database.
        /// </summary>
        public CreateUserViewModel(ILoginManager ilm)
        {
            _birthDate = Constants.MinBirthDate;
            _sexDictionary = new Dictionary<int, string>
                {
                    {0, "M"},
                    {1, "F"},
                    {2, null}
                };
            Name = string.Empty;
            CellPhone = string.Empty;
            IsVisibleBtnFB = true;
            AcceptsToReceiveNotifications = true;
            SexIndex = -1;
            BirthDate = Constants.MinBirthDate;
            Email = string.Empty;
            BirthRegister = DateTime.Now;
            _navigation = Xamarin.Forms.DependencyService.Get<INavigationService>();
            _messageServices = Xamarin.Forms.DependencyService.Get<IMessageService>();
            _userApi = Xamarin.Forms.DependencyService.Get<IUserApi>();
            _notificator = Xamarin.Forms.DependencyService.Get<IToastNotificator>();
            _cepApi = Xamarin.Forms.DependencyService.Get<ICepApi>();
        }

        /// <summary>
        /// Prefills from the first stored user, if there is one. With no stored user, the form
        /// keeps the passed email and senha. _fromFB is assigned first because Save later reads it.
        /// </summary>
        public CreateUserViewModel(string email, string senha, bool fromFB)
        {
            {
                _birthDate = Constants.MinBirthDate;
                _sexDictionary = new Dictionary<int, string> {
                    {0, "M"},
                    {1, "F"},
                    {2, null}
                };
                _fromFB = fromFB;
                Name = string.Empty;
                CellPhone = string.Empty;
                IsVisibleBtnFB = true;
                AcceptsToReceiveNotifications = true;
                SexIndex = -1;
                BirthDate = Constants.MinBirthDate;
                Email = email;
                Senha = senha;
                BirthRegister = DateTime.Now;
                _navigation = Xamarin.Forms.DependencyService.Get<INavigationService>();
                _messageServices = Xamarin.Forms.DependencyService.Get<IMessageService>();
                _userApi = Xamarin.Forms.DependencyService.Get<IUserApi>();
                _notificator = Xamarin.Forms.DependencyService.Get<IToastNotificator>();
                _cepApi = Xamarin.Forms.DependencyService.Get<ICepApi>();

                // Materializes the query once, so FirstOrDefault and Any below do not enumerate
                // the database result twice.
                IEnumerable<User> items = App.DatabaseUser.GetItems();
                User[] itemsArray = items as User[] ?? items.ToArray();

                User user = itemsArray.FirstOrDefault();
                // The Facebook button is shown when nothing is stored or the stored user has no
                // positive FacebookID.
                IsVisibleBtnFB = (user == null || user.FacebookID <= 0);

                // Both branches need a stored user. In the non-Facebook branch the passed
                // credentials replace the loaded ones. They must come after LoadUser, because
                // LoadUser sets Email and Senha from the record.
                if (itemsArray.Any() & fromFB)
                {
                    LoadUser(user);
                }
                else if (itemsArray.Any() && !fromFB)
                {
                    LoadUser(user);
                    user.Email = email;
                    user.Senha = senha;
                    Email = email;
                    Senha = senha;
                }
            }
        }

        /// <summary>
        /// A non-null userFB takes priority over the local database. In that branch IsVisibleBtnFB
        /// stays true, and the passed credentials override what LoadUser copied.
        /// </summary>
        public CreateUserViewModel(string email, string senha, bool fromFB, User userFB)
        {
            _birthDate = Constants.MinBirthDate;
            _sexDictionary = new Dictionary<int, string>
                {
                    {0, "M"},
                    {1, "F"},
                    {2, null}
                };
            _fromFB = fromFB;
            Name = string.Empty;
            CellPhone = string.Empty;
            AcceptsToReceiveNotifications = true;
            IsVisibleBtnFB = true;
            SexIndex = -1;
            BirthDate = Constants.MinBirthDate;
            Email = email;
            Senha = senha;
            BirthRegister = DateTime.Now;
            _navigation = Xamarin.Forms.DependencyService.Get<INavigationService>();
            _messageServices = Xamarin.Forms.DependencyService.Get<IMessageService>();
            _userApi = Xamarin.Forms.DependencyService.Get<IUserApi>();
            _notificator = Xamarin.Forms.DependencyService.Get<IToastNotificator>();
            _cepApi = Xamarin.Forms.DependencyService.Get<ICepApi>();
            IEnumerable<User> items = App.DatabaseUser.GetItems();
            User[] itemsArray = items as User[] ?? items.ToArray();
            User user;
            if (userFB != null)
            {
                user = userFB;
                LoadUser(user);
                user.Email = email;
                user.Senha = senha;
                Email = email;
                Senha = senha;

            }
            else
            {
                // Same prefill rules as the three-argument constructor, applied only when no
                // userFB was passed.
                User userDb = itemsArray.FirstOrDefault();
                IsVisibleBtnFB = (userDb == null || userDb.FacebookID <= 0);

                if (itemsArray.Any() & fromFB)
                {
                    LoadUser(userDb);
                }
                else if (itemsArray.Any() && !fromFB)
                {
                    LoadUser(userDb);
                    userDb.Email = email;
                    userDb.Senha = senha;
                    Email = email;
                    Senha = senha;
                }
            }
        }

        /// <summary>
        /// Uses the injected notificator instead of the registered one and loads the first stored
        /// user whatever its origin. With nothing stored, Name, Email and the other text fields
        /// stay null.
        /// </summary>
        public CreateUserViewModel(IToastNotificator notificator)
        {
            _birthDate = Constants.MinBirthDate;
            _sexDictionary = new Dictionary<int, string>
                {
                    {0, "M"},
                    {1, "F"},
                    {2, null}
                };
            _navigation = Xamarin.Forms.DependencyService.Get<INavigationService>();
            _messageServices = Xamarin.Forms.DependencyService.Get<IMessageService>();
            _userApi = Xamarin.Forms.DependencyService.Get<IUserApi>();
            _notificator = notificator;
            _cepApi = Xamarin.Forms.DependencyService.Get<ICepApi>();
            SexIndex = -1;
            BirthDate = Constants.MinBirthDate;
            AcceptsToReceiveNotifications = true;
            IEnumerable<User> items = App.DatabaseUser.GetItems();
            User[] itemsArray = items as User[] ?? items.ToArray();

            User user = itemsArray.FirstOrDefault();
            IsVisibleBtnFB = (user == null || user.FacebookID <= 0);

            if (itemsArray.Any())
            {
                LoadUser(user);
            }
        }

        /// <summary>
        /// Copies every field through the public setters, so each raises PropertyChanged and the
        /// formatting setters run. The CEP setter can start CEPSearch. For example, a stored
        /// "12345678" becomes "12345-678", which triggers a lookup. Its result arrives
        /// asynchronously and can overwrite the City, Neighborhood, Street and State values set
        /// just below. Every caller passes a non-null user.
        /// </summary>
        private void LoadUser(User user)
        {
            ID = user.ID;
            IDClient = user.IDClient;
            Name = user.Name;
            CPF = user.CPF;
            CellPhone = user.CellPhone;
            Sex = user.Sex;
            CEP = user?.CEP == null ? "" : user.CEP;
            City = user?.City == null ? "" : user.City;
            Neighborhood = user?.Neighborhood == null ? "" : user.Neighborhood;
            Street = user?.Street == null ? "" : user.Street;
            State = user?.State == null ? "" : user.State;
            Number = user?.Number == null ? "" : user.Number;
            // Reverse of _sexDictionary. Any non-null code other than "M" selects index 1.
            SexIndex = Sex == null ? -1 : Sex == "M" ? 0 : 1;
            BirthDate = user.BirthDate;
            Email = user.Email;
            FacebookID = user.FacebookID;
            // The registration time is reset to now rather than taken from the record. Save stamps
            // DateTime.Now again anyway.
            BirthRegister = DateTime.Now;
            AcceptsToReceiveNotifications = user.AcceptsToReceiveNotifications;
            _navigation = Xamarin.Forms.DependencyService.Get<INavigationService>();
            Senha = user.Senha;
        }

        /// <summary>
        /// Raises PropertyChanged only on an actual change.
        /// </summary>
        public bool AcceptsToReceiveNotifications
        {
            get { return _acceptsToReceiveNotifications; }
            set
            {
                if (value == _acceptsToReceiveNotifications)
                    return;
                _acceptsToReceiveNotifications = value;
                OnPropertyChanged("AcceptsToReceiveNotifications");
            }
        }


        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public bool IsProcessingRegister
        {
            get { return _isProcessingRegister; }
            set
            {
                _isProcessingRegister = value;
                OnPropertyChanged("IsProcessingRegister");
            }
        }


        public string Senha
        {
            get { return _senha; }
            set
            {
                _senha = value;
                OnPropertyChanged("Senha");
            }
        }

        public int IDClient
        {
            get { return _idClient; }
            set
            {
                _idClient = value;
                OnPropertyChanged("IDClient");
            }
        }

        public int ID
        {
            get { return _id; }

            set
            {
                _id = value;
                OnPropertyChanged("ID");
            }
        }

        public string Name
        {
            get { return _name; }

            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Trace of the setter. An 8-digit "12345678" gets a hyphen and becomes "12345-678". Its
        /// length is then 9, so CEPSearch runs. An 8-character value that already has a hyphen,
        /// such as "12345-67" after a backspace, is stripped to "1234567". A 10-character
        /// "12345-6789" is trimmed to "12345-678" without a lookup. The final OnPropertyChanged
        /// pushes the reformatted text back to the view.
        /// </summary>
        public string CEP
        {
            get { return _cep; }
            set
            {
                if (value?.Length == 8)
                {
                    if (value.Contains("-"))
                    {
                        value = RemoveNonNumeric(value);
                    }
                    else
                    {
                        value = value.Insert(5, "-");
                        _cep = value;

                    }


                }




                // CEPSearch reads the CEP getter, so it searches whatever _cep holds at that
                // moment. In the 8-digit path above, _cep already holds the hyphenated value.
                if (value.Length == 9)
                {
                    CEPSearch();

                }
                else
                {
                    _cep = value;
                }

                if (value.Length >= LimitCEP)
                {
                    value = value.Remove(value.Length - 1);
                    _cep = value;
                }
                else
                {
                    _cep = value;
                }
                OnPropertyChanged("CEP");
            }
        }
        public string State
        {
            get { return _state; }

            set
            {
                _state = value;
                OnPropertyChanged("State");
            }
        }
        public string Number
        {
            get { return _number; }

            set
            {
                _number = value;
                OnPropertyChanged("Number");
            }
        }
        public string Neighborhood
        {
            get { return _neighborhood; }

            set
            {
                _neighborhood = value;
                OnPropertyChanged("Neighborhood");
            }
        }
        public string City
        {
            get { return _city; }

            set
            {
                _city = value;
                OnPropertyChanged("City");
            }
        }
        public string Street
        {
            get { return _street; }

            set
            {
                _street = value;
                OnPropertyChanged("Street");
            }
        }
        /// <summary>
        /// Builds the "000.000.000-00" mask from the current text and compares it with the previous
        /// _cpf to tell typing from deleting. Typing "123" becomes "123.". Backspacing "123." to
        /// "123" empties the field. "123.456" becomes "123.456.", and backspacing from "123.456."
        /// leaves "123.456". "123.456.789" becomes "123.456.789-". Backspacing from "123.456.789-"
        /// rebuilds "123.456.789" without the hyphen. An empty or null value skips every branch,
        /// leaves _cpf as it was, and still raises the notification.
        /// </summary>
        public string CPF
        {
            get { return _cpf; }
            set
            {
                if (value?.Length > 0)
                {
                    if (value.Length == 3)
                    {
                        RemoveNonNumeric(value);
                        if (_cpf.LastIndexOf(".") == 3)
                        {
                            value = "";
                        }
                        else
                        {
                            value = RemoveNonNumeric(value);
                            value = value.Insert(3, ".");
                        }
                    }
                   
                        if (value.Length == 7)
                        {
                        var v = RemoveNonNumeric(value);
                            if (_cpf.LastIndexOf(".") == 7)
                            {
                                value = RemoveNonNumeric(value);
                                value = value.Insert(3, ".");
                            }
                            else if(v.Length != 5)
                            {
                                value = RemoveNonNumeric(value);
                                value = value.Insert(3, ".");
                                value = value.Insert(7, ".");
                            }else
                            {
                                _cpf = value;
                            }
                        }
                   

                        if (value.Length == 11)
                        {
                        var v = RemoveNonNumeric(value);
                        if (_cpf.Contains("-"))
                            {
                                value = RemoveNonNumeric(value);                            
                                value = value.Insert(3, ".");
                                value = value.Insert(7, ".");
                               
                            }
                            else if(v.Length != 8)
                            {
                                value = RemoveNonNumeric(value);                               
                                value = value.Insert(3, ".");
                                value = value.Insert(7, ".");
                                value = value.Insert(11, "-");
                            }else
                            {
                                _cpf = value;
                            }
                        }

                        // Over 15 characters, the trimmed value is not stored, so _cpf keeps its
                        // previous text and the notification pushes that back to the view.
                        if (value.Length > LimitCpf)
                        {
                            value = value.Remove(value.Length - 1);
                        }
                        else
                        {
                            _cpf = value;
                        }
                    
                }
                OnPropertyChanged("CPF");
            }
        }

        /// <summary>
        /// Builds the "(00) 0000-0000" or "(00) 00000-0000" mask. "11" becomes "(11)". A
        /// 3-character value, such as backspacing from "(11)" to "(11", empties the field. The
        /// 12-character "(11)99998888" has 10 digits, not 8, so it is rebuilt as "(11) 9999-8888".
        /// The 13-character "(11)999998888" has 11 digits, not 9, so it becomes "(11) 99999-8888".
        /// Over 15 characters, the old _cellPhone is kept.
        /// </summary>
        public string CellPhone
        {
            get { return _cellPhone; }
            set
            {
                if (value?.Length > 0)
                {                   
                    {
                        if (value.Length == 3)
                        {
                            value = "";
                        }

                        if (value.Length == 2)
                        {
                            value = RemoveNonNumeric(value);
                            // The "(##)" custom format wraps the two digits in parentheses, so
                            // "11" parses to 11 and prints as "(11)".
                            value = Convert.ToInt64(value).ToString("(##)");
                        }

                        if (value.Length == 12)
                        {                            
                           if(RemoveNonNumeric(value).Length != 8)
                            {
                                value = RemoveNonNumeric(value);
                                value = value.Insert(0, "(");
                                value = value.Insert(3, ")");
                                value = value.Insert(4, " ");
                                value = value.Insert(9, "-");
                            }
                            else
                            {
                                _cellPhone = value;
                            }
                        }

                        if (value.Length == 13)
                        {
                            if (RemoveNonNumeric(value).Length != 9)
                            {
                                value = RemoveNonNumeric(value);
                                value = value.Insert(0, "(");
                                value = value.Insert(3, ")");
                                value = value.Insert(4, " ");
                                value = value.Insert(10, "-");
                            }
                            else
                            {
                                _cellPhone = value;
                            }
                        }

                        if (value.Length > LimitCpf)
                        {
                            value = value.Remove(value.Length - 1);
                        }
                        else
                        {
                            _cellPhone = value;
                        }
                    }
                }
                OnPropertyChanged("CellPhone");
            }
        }

        /// <summary>
        /// Removes every character that is not a digit, e.g. "123.456-78" becomes "12345678". It
        /// builds a new Regex on each call.
        /// </summary>
        private string RemoveNonNumeric(string value)
        {
            return new Regex(@"[^\d]").Replace(value, "");
        }

        public string Sex
        {
            get { return _sex; }

            set
            {
                _sex = value;
                OnPropertyChanged("Sex");
            }
        }
        /// <summary>
        /// -1 means no selection. Values 0 to 2 index _sexDictionary in Save.
        /// </summary>
        public int SexIndex
        {
            get { return _sexIndex; }

            set
            {
                _sexIndex = value;
                OnPropertyChanged("SexIndex");
            }
        }

        public DateTime BirthDate
        {
            get { return _birthDate; }

            set
            {
                _birthDate = value;
                OnPropertyChanged("BirthDate");
            }
        }
        public string Email
        {
            get { return _email; }

            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }

        public DateTime BirthRegister
        {
            get { return _birthRegister; }

            set
            {
                _birthRegister = value;
                OnPropertyChanged("BirthRegister");
            }
        }

        public bool IsVisibleBtnFB
        {
            get { return _isVisibleBtnFB; }
            set
            {
                if (value == _isVisibleBtnFB)
                    return;
                _isVisibleBtnFB = value;
                OnPropertyChanged("IsVisibleBtnFB");
            }
        }

        /// <summary>
        /// Raises PropertyChanged only on an actual change.
        /// </summary>
        public long FacebookID
        {
            get { return _facebookID; }
            set
            {
                if (value == _facebookID)
                    return;
                _facebookID = value;
                OnPropertyChanged("FacebookID");
            }
        }

        /// <summary>
        /// The setters pass their names explicitly. CallerMemberName supplies the caller's name
        /// only when the argument is omitted.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// userFromFB selects the source of the record. When it is null, the form is validated and
        /// copied into a new User. Otherwise the stored user, or the passed object itself, is used.
        /// Then ID 0 leads to a server insert followed by a local save. Any other ID leads to a
        /// server update followed by a local update. A non-User parameter fails the cast and ends
        /// in the catch's error toast.
        /// </summary>
        public async void Save(object userFromFB)
        {
            // Re-entrancy guard: Save is async void, so a second tap during the awaits below
            // would otherwise start a second registration. It returns before the try, so the
            // finally below does not clear the busy flag of the Save still running.
            if (IsProcessingRegister)
                return;
            try
            {
                IsProcessingRegister = true;
                _notificator.HideAll();

                // Takes the first stored push token. With none stored, the User gets a null token
                // and IsAndroid false.
                NotificationToken newToken =
                    App.NotificationToken.GetItems().FirstOrDefault();

                User user;
                if (userFromFB == null)
                {
                    // An empty e-mail passes. Only a non-empty one must match IsValidEmail.
                    if (!string.IsNullOrEmpty(Email) && !IsValidEmail(Email))
                    {
                        await _notificator.Notify(ToastNotificationType.Error, "ScannPrice", "Por favor, informe um email válido.",
                            TimeSpan.FromSeconds(2));
                        IsProcessingRegister = false;
                        return;
                    }

                    if (!IsValidSenha(Senha) && !_fromFB)
                    {
                        await _notificator.Notify(ToastNotificationType.Error, "ScannPrice", "Por favor, sua senha deve conter entre de 6 e 25 caracteres.",
                            TimeSpan.FromSeconds(2));
                        IsProcessingRegister = false;
                        return;
                    }

                    // Sex is looked up only for a selected index. An index outside 0 to 2 throws
                    // KeyNotFoundException, which lands in the catch's error toast.
                    user = new User
                    {
                        ID = ID,
                        IDClient = IDClient,
                        Name = Name,
                        CPF = CPF,
                        City = City,
                        CEP = CEP,
                        Neighborhood = Neighborhood,
                        State = State,
                        Street = Street,
                        Number = Number,
                        CellPhone = CellPhone,
                        Sex = SexIndex != -1 ? _sexDictionary[SexIndex] : null,
                        BirthDate = BirthDate,
                        Email = Email,
                        Senha = Senha,
                        BirthRegister = DateTime.Now,
                        FacebookID = FacebookID,
                        NotificationToken = newToken?.Token,
                        IsAndroid = newToken != null ? newToken.IsAndroid : false,
                        AcceptsToReceiveNotifications = AcceptsToReceiveNotifications
                    };
                }
                else
                {
                    // With a stored user, the Facebook path ignores the form's profile fields. It
                    // refreshes only the timestamp, the push token, the notification preference
                    // and the three Facebook fields copied from the passed object.
                    User userDb = App.DatabaseUser.GetItems().FirstOrDefault();

                    if (userDb != null)
                    {
                        User userFB = (User)userFromFB;
                        user = userDb;
                        user.BirthRegister = DateTime.Now;
                        user.NotificationToken = newToken?.Token;
                        user.IsAndroid = newToken != null ? newToken.IsAndroid : false;
                        user.AcceptsToReceiveNotifications = AcceptsToReceiveNotifications;
                        user.AccessToken = userFB.AccessToken;
                        user.FacebookID = userFB.FacebookID;
                        user.FacebookProfile = userFB.FacebookProfile;
                    }
                    else
                    {
                        // With nothing stored, the passed object itself is saved and mutated, so
                        // the caller's instance sees these changes.
                        user = (User)userFromFB;
                        user.BirthRegister = DateTime.Now;
                        user.NotificationToken = newToken?.Token;
                        user.IsAndroid = newToken != null ? newToken.IsAndroid : false;
                        user.AcceptsToReceiveNotifications = AcceptsToReceiveNotifications;
                    }
                }

                // ID 0 means the record has never been saved, so this is a new registration.
                if (user.ID == 0)
                {
                    int resultDb = 0;

                    // A duplicate e-mail stops only the manual path. With _fromFB set, the insert
                    // goes ahead.
                    if (await _userApi.VerifyEmail(App.CurrentConfiguration.WebApiAddress, user) && !_fromFB)
                    {
                        await _notificator.Notify(ToastNotificationType.Success, AppResources.apptitle_message, AppResources.emai_exist, TimeSpan.FromSeconds(2));
                        IsProcessingRegister = false;
                        return;
                    }

                    // A positive result is the server's id for the new user. It is stored as
                    // IDClient before the local save, so the local row carries it.
                    int resultApi = await _userApi.Insert(App.CurrentConfiguration.WebApiAddress, user);
                    if (resultApi > 0)
                    {
                        user.IDClient = resultApi;
                        resultDb = App.DatabaseUser.SaveItem(user);

                    }

                    // The push token is refreshed whether or not the insert succeeded.
                    await UpdatePushTokenAsync();

                    // Both the server insert and the local save must succeed before the
                    // IsRegistered and IsLoggedIn application properties are set and the main page
                    // is shown. Both branches navigate the same way.
                    if (resultDb > 0 && resultApi > 0)
                    {
                        Application.Current.Properties["IsRegistered"] = true;
                        Xamarin.Forms.Application.Current.Properties["IsLoggedIn"] = true;
                        if (userFromFB != null)
                        {
                            App.HideLoginView();
                            App.Current.ShowMainPage();
                        }
                        else
                        {
                            App.HideLoginView();
                            App.Current.ShowMainPage();
                        }

                    }
                    else
                    {
                        await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater,
                            TimeSpan.FromSeconds(3));
                    }
                    // Ends the insert path. The finally clears the busy flag.
                    return;
                }

                // Update path: the server's copy, fetched by IDClient, supplies the current e-mail
                // for comparison.
                User userWithBd = await _userApi.Get(App.CurrentConfiguration.WebApiAddress, user.IDClient);

                // A changed e-mail on a manual edit is checked for duplicates again; an unchanged
                // one skips the extra call. userWithBd being null throws here and ends in the
                // catch's error toast.
                if (user.Email != userWithBd.Email && userFromFB == null)
                {
                    if (await _userApi.VerifyEmail(App.CurrentConfiguration.WebApiAddress, user))
                    {
                        await _notificator.Notify(ToastNotificationType.Success, AppResources.apptitle_message, AppResources.emai_exist,
                            TimeSpan.FromSeconds(2));
                        IsProcessingRegister = false;
                        return;
                    }
                }

                // The server update comes first. The local row is updated only when it succeeds,
                // so a failed call leaves the device copy unchanged.
                if (await _userApi.Update(App.CurrentConfiguration.WebApiAddress, user))
                {
                    App.DatabaseUser.Update(user);
                    await UpdatePushTokenAsync();
                    // A manual edit shows a success toast and sets IsLoggedIn before showing the
                    // main page. The Facebook path navigates without either.
                    if (userFromFB == null)
                    {
                        await _notificator.Notify(ToastNotificationType.Info, AppResources.apptitle_message,
                    AppResources.changed_with_success_createuserpage,
                    TimeSpan.FromSeconds(2));
                        Xamarin.Forms.Application.Current.Properties["IsLoggedIn"] = true;
                        App.HideLoginView();
                        App.Current.ShowMainPage();
                    }
                    else
                    {
                        if (userFromFB != null)
                        {
                            App.HideLoginView();
                            App.Current.ShowMainPage();
                        }
                    }

                }
                else
                {
                    await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater,
                        TimeSpan.FromSeconds(3));
                }
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater,
                    TimeSpan.FromSeconds(3));
            }
            finally
            {
                // Runs on every exit after the guard, including the early returns and caught
                // exceptions, so the busy flag cannot stay set.
                IsProcessingRegister = false;
            }
        }

        private async System.Threading.Tasks.Task UpdatePushTokenAsync()
        {
            await NotificationTokenUpdater.UpdatePushTokenAsync();
        }

        /// <summary>
        /// Sends the user to the server, then updates the local row only if the server accepted it.
        /// A null user does nothing. Because the method is async void, callers cannot await it or
        /// see its outcome, and exceptions end in the empty catch.
        /// </summary>
        public async void Update(User user)
        {
            try
            {
                if (user != null)
                {
                    if (await _userApi.Update(App.CurrentConfiguration.WebApiAddress, user))
                    {
                        App.DatabaseUser.Update(user);
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Compares a candidate against the first stored user. With nothing stored it returns true.
        /// Birth dates are compared by date only. ID, IDClient, FacebookID and token fields are not
        /// compared.
        /// </summary>
        private bool HasChanges(User user)
        {
            if (App.DatabaseUser.GetItems().Any())
            {
                var currentUser = App.DatabaseUser.GetItems().First();

                if (currentUser.Name != user.Name
                    || currentUser.CPF != user.CPF
                    || currentUser.CellPhone != user.CellPhone
                    || currentUser.Sex != user.Sex
                    || currentUser.CEP != user.CEP
                    || currentUser.City != user.City
                    || currentUser.Neighborhood != user.Neighborhood
                    || currentUser.State != user.State
                    || currentUser.Street != user.Street
                    || currentUser.Number != user.Number
                    || currentUser.AcceptsToReceiveNotifications != user.AcceptsToReceiveNotifications
                    || currentUser.BirthDate.Date != user.BirthDate.Date
                    || currentUser.Email != user.Email
                    || currentUser.Senha != user.Senha
                    || currentUser.FacebookProfile != user.FacebookProfile)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the two CPF check digits with the mod-11 scheme. Worked example for
        /// "111.444.777-35": the first nine digits weighted 10 down to 2 sum to 162, and 162 % 11 =
        /// 8, so the first digit is 11 − 8 = 3. Adding that 3 with weights 11 down to 2 sums to
        /// 204, and 204 % 11 = 6, so the second digit is 5. The value ends with "35", so the result
        /// is true.
        /// </summary>
        public bool IsCpf(string cpf)
        {
            int[] mult = { 10, 9, 8, 7, 6, 5, 4, 3, 2 };
            int[] mult1 = { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 };
            cpf = cpf.Trim();
            // Only dots, hyphens and outer whitespace are removed. Any other non-digit in an
            // 11-character result makes int.Parse throw FormatException.
            cpf = cpf.Replace(".", "").Replace("-", "");
            if (cpf.Length != 11)
                return false;
            string tempCpf = cpf.Substring(0, 9);
            int numberResult = 0;
            for (int i = 0; i < 9; i++)
                numberResult += int.Parse(tempCpf[i].ToString()) * mult[i];
            int res = numberResult % 11;
            // Remainders 0 and 1 give check digit 0. Otherwise the digit is 11 minus the
            // remainder, which ranges from 2 to 9.
            if (res < 2)
                res = 0;
            else
                res = 11 - res;
            string digit = res.ToString();
            tempCpf += digit;
            numberResult = 0;
            for (int i = 0; i < 10; i++)
                numberResult += int.Parse(tempCpf[i].ToString()) * mult1[i];
            res = numberResult % 11;
            if (res < 2)
                res = 0;
            else
                res = 11 - res;
            digit += res.ToString();
            return cpf.EndsWith(digit);
        }

        public bool IsValidEmail(string email)
        {
            var regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            var match = regex.Match(email);
            return match.Success;
        }

        /// <summary>
        /// Runs as async void from the CEP setter. It fills in state, city, neighborhood and street
        /// through their setters only when the response has a non-empty uf. Otherwise the fields
        /// keep their values.
        /// </summary>
        public async void CEPSearch()
        {
            if (!string.IsNullOrEmpty(CEP))
            {
                var cepFormatoCorreto = RemoveNonNumeric(CEP);
                var endereco = await _cepApi.GetAddress(cepFormatoCorreto);
                if (!string.IsNullOrEmpty(endereco?.uf))
                {
                    State = endereco.uf;
                    City = endereco.localidade;
                    Neighborhood = endereco.bairro;
                    Street = endereco.logradouro;
                }
            }
        }

        /// <summary>
        /// Requires name, CEP, the five address fields and CPF to be non-empty. Email, phone, birth
        /// date and sex are not checked here. Save does not call this method.
        /// </summary>
        public bool Validate()
        {
            if (string.IsNullOrEmpty(Name)
                || string.IsNullOrEmpty(CEP)
                || string.IsNullOrEmpty(State)
                || string.IsNullOrEmpty(City)
                || string.IsNullOrEmpty(Neighborhood)
                || string.IsNullOrEmpty(Street)
                || string.IsNullOrEmpty(Number)
                || string.IsNullOrEmpty(CPF))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// _idClient becomes non-zero through the IDClient setter, for example when LoadUser copies
        /// a stored record. Save sets IDClient only on the User object it builds, not on this view
        /// model.
        /// </summary>
        public bool IsPermitedBackToDefaultPage()
        {
            if (_idClient != 0)
                return true;
            return false;
        }

        /// <summary>
        /// Accepts 6 to 25 characters inclusive. A 6-character password passes, while 5 or 26
        /// characters fail, as do null and empty.
        /// </summary>
        public bool IsValidSenha(string senha)
        {
            if (string.IsNullOrEmpty(senha))
                return false;

            if (senha.Length < 6)
                return false;

            if (senha.Length > 25)
                return false;

            return true;
        }
    }
}
