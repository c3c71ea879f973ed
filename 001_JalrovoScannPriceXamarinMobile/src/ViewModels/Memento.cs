using System.Collections.Generic;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Mobile.View;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    //Classe utilizada para armazenar a lista de produtos, visto que essa lista é modificada a partir da tela de lista de compras,
    //onde o aplicativo navega para tela de search, ultrapassando a tela na pilha de navegação no xamarin forms, 
    //não retornando para a tela de lista de compras
    public partial class Memento
    {
        public List<SearchProduct> _list { get; set; }
    }

    /// <summary>
    /// Holds one Memento in a static field for the app's lifetime; each set replaces the stored
    /// product list.
    /// </summary>
    public static class Caretaker
    {
        private static Memento _memento;
        public static Memento Memento
        {
            get { return _memento; }
            set { _memento = value; }
        }
    }
}
