/*
 * Models a recipe's detail view for data binding: name, source, ingredients text, preparation,
 * yield, a URL and a sequence of ingredient rows. Most setters return early when the new value
 * equals the old one and otherwise raise PropertyChanged. IDRecipe is a plain field-backed
 * property that never notifies.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Jalrovo.ScannPriceXamarin.Model.Annotations;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class RecipeDetails : INotifyPropertyChanged
    {
        private string _recipe;
        private int _idRecipe;
        /// <summary>
        /// Typed as object, so any value can be assigned; change detection then relies on that
        /// value's Equals.
        /// </summary>
        private object _source;
        private string _ingredients;
        private string _preparation;
        private string _yield;
        private IEnumerable<ListRecipesIngredients> _listRecipesIngredients;
        private string _url;

        public string Recipe
        {
            get { return _recipe; }
            set
            {
                if (value == _recipe)
                {
                    return;
                }

                _recipe = value;
                OnPropertyChanged();
            }
        }

        public int IDRecipe
        {
            get { return _idRecipe; }
            set { _idRecipe = value; }
        }

        public object Source
        {
            get { return _source; }
            set
            {
                // Static object.Equals treats two nulls as equal, and one null with one value as
                // different. Otherwise the new value's Equals decides.
                if (Equals(value, _source))
                {
                    return;
                }

                _source = value;
                OnPropertyChanged();
            }
        }

        public string Ingredients
        {
            get { return _ingredients; }
            set
            {
                // String == compares contents, so an equal string from a different instance still
                // counts as unchanged.
                if (value == _ingredients)
                {
                    return;
                }

                _ingredients = value;
                OnPropertyChanged();
            }
        }

        public string Preparation
        {
            get { return _preparation; }
            set
            {
                if (value == _preparation)
                {
                    return;
                }

                _preparation = value;
                OnPropertyChanged();
            }
        }

        public string Yield
        {
            get { return _yield; }
            set
            {
                if (value == _yield)
                {
                    return;
                }

                _yield = value;
                OnPropertyChanged();
            }
        }

        public IEnumerable<ListRecipesIngredients> ListRecipesIngredients
        {
            get { return _listRecipesIngredients; }
            set
            {
                // For a List or array, Equals compares references. A new list with the same items
                // still notifies, while editing items inside the same list raises nothing from
                // here.
                if (Equals(value, _listRecipesIngredients))
                {
                    return;
                }

                _listRecipesIngredients = value;
                OnPropertyChanged();
            }
        }

        public string URL
        {
            get { return _url; }
            set
            {
                if (value == _url)
                {
                    return;
                }

                _url = value;
                OnPropertyChanged();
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
