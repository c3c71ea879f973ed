/*
 * Builds a fixed list of eight user-action labels, filled once in the constructor.
 */
using System.Collections.Generic;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class ActionParametersList
    {
        /// <summary>
        /// A public, mutable field, so callers can change the list after construction; its order is
        /// the insertion order below.
        /// </summary>
        public List<string> actionList;
        public ActionParametersList()

        {
            actionList = new List<string>();

            actionList.Add("Uso do aplicativo");
            actionList.Add("Incluir produto na lista de compras");
            actionList.Add("Consultar produto na gôndola");
            actionList.Add("Colocar produto no carrinho de compras");
            actionList.Add("Avaliar a loja");
            actionList.Add("Postar receita no Facebook");
            actionList.Add("Postar Produto no Facebook");
            actionList.Add("Responder pesquisa");
        }
    }
}
