/*
 * A popup page that builds its view model from the shopping lists and recipe details, binds to it,
 * and copies the id of the list chosen in the picker onto it.
 */
using System.Collections.Generic;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class AddItensRecipe : PopupPage
    {
        AddItensRecipeViewModel _vm;

        public AddItensRecipe(List<Model.ListShopping> listShopping, RecipeDetailViewModel recipe)
        {
            InitializeComponent();
            _vm = new AddItensRecipeViewModel(listShopping, recipe, this);
            BindingContext = _vm;
        }

        void OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            var value = (Model.ListShopping)pickerList.SelectedItem;
            // Only the selected list's id is stored on the view model, not the list object.
            _vm.IdPickerSelected = value.IDListShopping;
        }
    }
}
