/*
 * Backs a popup where the user picks one of the given shopping lists to receive a recipe's items.
 * The picker's selected list id is bound to IdPickerSelected. Save rejects a non-positive id with
 * an alert on the owning page; otherwise it hands the id to the recipe detail view model's
 * AddItens and closes the popup. Errors show a generic toast.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using ListShopping = Jalrovo.ScannPriceXamarin.Model.ListShopping;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class AddItensRecipeViewModel: INotifyPropertyChanged
    {
        private IToastNotificator _notificator;
        private List<ListShopping> _list;
        private RecipeDetailViewModel _recipeVm;
        private int _idPickerSelected;
        /// <summary>
        /// Owning page, used only to show the alert when no list is picked.
        /// </summary>
        private AddItensRecipe _page;

        public List<ListShopping> List
        {
            get { return _list; }
            set
            {
                // Reference comparison: assigning the same list instance raises nothing.
                if (Equals(value, _list)) return;
                _list = value;
                OnPropertyChanged("List");
            }
        }

        public int IdPickerSelected
        {
            get { return _idPickerSelected; }
            set
            {
                if (value == _idPickerSelected) return;
                _idPickerSelected = value;
                OnPropertyChanged("IdPickerSelected");
            }
        }

        public AddItensRecipeViewModel(List<ListShopping> listShopping, RecipeDetailViewModel recipeVm, AddItensRecipe page)
        {
            // The result is discarded; First throws when no user is stored, so the popup can't be
            // built without one.
            App.DatabaseUser.GetItems().First();
            // Assigns the field directly, so no change notification fires during construction.
            _list = listShopping;
            _recipeVm = recipeVm;
            _notificator = DependencyService.Get<IToastNotificator>();
            _page = page;
        }

        public ICommand SaveCommand
        {
            get
            {
                return new Command(Save);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new Command(Cancel);
            }
        }

        private async void Cancel(object obj)
        {
            await PopupNavigation.PopAsync(true);
        }

        public async void Save()
        {
            try
            {
                // Zero is the default before any pick, so zero and negative ids both count as no
                // selection.
                if (IdPickerSelected <= 0)
                {
                    await _page.DisplayAlert(AppResources.apptitle_message,AppResources.recipe_list_null, "Ok");
                    return;
                }
                // Items are added before the popup closes; if AddItens throws, the popup stays
                // open and the error toast shows.
                _recipeVm.AddItens(IdPickerSelected);
                await PopupNavigation.PopAsync(true);
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                       AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
