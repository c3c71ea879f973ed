/*
 * Holds a recipe record: ID, name, ingredients, preparation, yield, registration date, source and
 * image. Each setter skips the write when the value is unchanged. The class has no change event,
 * so the guards only avoid redundant assignments. Image returns a combined address rather than the
 * stored file name.
 */
using System;
using Jalrovo.ScannPriceXamarin.Model.Annotations;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class Recipes
    {
        private string _image;
        private string _source;
        private DateTime _dateRegister;
        private string _yield;
        private string _preparation;
        private string _ingredients;
        private string _recipe;
        private int _idRecipe;

        public int IDRecipe
        {
            get { return _idRecipe; }
            set
            {
                if (value == _idRecipe)
                {
                    return;
                }
                _idRecipe = value;
            }
        }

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
            }
        }

        public string Ingredients
        {
            get { return _ingredients; }
            set
            {
                if (value == _ingredients)
                {
                    return;
                }
                _ingredients = value;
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
            }
        }

        public DateTime DateRegister
        {
            get { return _dateRegister; }
            set
            {
                // DateTime.Equals compares ticks and ignores Kind. A value with equal ticks but a
                // different Kind counts as unchanged, and its Kind is not stored.
                if (value.Equals(_dateRegister))
                {
                    return;
                }
                _dateRegister = value;
            }
        }

        public string Source
        {
            get { return _source; }
            set
            {
                if (value == _source)
                {
                    return;
                }
                _source = value;
            }
        }

        public string Image
        {
            // The getter prefixes the stored file name with a fixed folder address on every read,
            // so the stored value and the read value differ. A null name yields only the folder
            // address.
            get { return "http://portal.shop.example/ImagensReceitas/" + _image; }
            set
            {
                // Compares against the stored name, not the prefixed value the getter returns.
                if (value == _image)
                {
                    return;
                }
                _image = value;
            }
        }
    }
}
