/*
 * Drives a shopping-list screen: it loads the list's products from a web API, groups them by
 * sector for display, and turns each user action (mark, change amount, delete, zero amounts,
 * uncheck all, clear, delete or leave a shared list) into API calls followed by the same change on
 * the bound collection. Every action reads the client id of the first local user and the API
 * address from the app configuration, and most end by posting a shared-list change for that
 * client. A false result or an exception is reported with a toast and is not rethrown. The
 * constructor decides which sharing actions apply and builds the toolbar items, and
 * ConfigureToolBarIcons later attaches only those that fit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.Helper;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using Xamarin.Forms;
using Model = Jalrovo.ScannPriceXamarin.Model;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    /// <summary>
    /// View model bound by the shopping-list page; it raises PropertyChanged for the two visibility
    /// flags and for the grouped collection so that bindings refresh.
    /// </summary>
    public class ListShoppingViewModel : INotifyPropertyChanged
    {
        #region campos

        /// <summary>
        /// The list being shown; its IDListShopping, ListName, IsPersonal and IDClient feed the API
        /// calls and the sharing flags.
        /// </summary>
        private readonly Model.ListShopping _listShopping;
        /// <summary>
        /// The page that hosts this view model; toolbar items are added to it, and Delete(object)
        /// pops it from its navigation stack.
        /// </summary>
        private readonly ListShopping _listShoppingView;
        /// <summary>
        /// View model of the list selection screen; Delete(object) removes the deleted list from
        /// its ListShoppings, so the list also leaves that collection.
        /// </summary>
        private readonly SelectShoppingListViewModel _selectShoppingListViewModel;
        private IListShoppingApi _listShoppingApi;
        private ObservableCollection<Grouping<string, Model.ListShoppingProduct>> _listShoppingProductGrouped;
        private IMessageService _messageServices;
        /// <summary>
        /// Products from the last LoadAsync that found a local user, before grouping; each such
        /// reload replaces them.
        /// </summary>
        private IEnumerable<Model.ListShoppingProduct> _rawList;
        private IToastNotificator _notificator;
        private bool _isSharedVisible;
        private bool _isSharedVisibleExitList;

        /// <summary>
        /// Built once in InitToolBarItens and attached to the page only by ConfigureToolBarIcons.
        /// </summary>
        private ToolbarItem _shareToolbarItem;
        private ToolbarItem _exitListToolbarItem;
        private ToolbarItem _deleteToolbarItem;

        #endregion

        #region propriedades

        /// <summary>
        /// True when the current user owns a list that is not personal; it gates the share and
        /// delete toolbar items. The setter raises PropertyChanged only when the value changes.
        /// </summary>
        public bool IsSharedVisible
        {
            get { return _isSharedVisible; }
            set
            {
                if (value == _isSharedVisible) return;
                _isSharedVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True when the list is not personal and is owned by another client, so the user is a
        /// guest; it gates the exit toolbar item.
        /// </summary>
        public bool IsSharedVisibleExitList
        {
            get { return _isSharedVisibleExitList; }
            set
            {
                if (value == _isSharedVisibleExitList) return;
                _isSharedVisibleExitList = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region ICommand's

        /// <summary>
        /// Each read of these properties builds a new Command, so two reads give different
        /// instances; the toolbar items keep the ones read in InitToolBarItens.
        /// </summary>
        public ICommand UncheckAllCommand => new Command(UncheckAll);

        public ICommand ZeroAmountHomeCommand => new Command(ZeroAmountHome);

        public ICommand ClearListCommand => new Command(ClearList);

        public ICommand DeleteCommand => new Command(Delete);

        public ICommand ShareWithCommand => new Command(ShareWith);

        public ICommand ExitListCommand => new Command(ExitSharedList);

        #endregion

        /// <summary>
        /// propriedade de binding somente leitura com o viewmodel que trata dos itens para o usuario
        /// </summary>
        public SelectShoppingListViewModel SelectShoppingListViewModel_ => _selectShoppingListViewModel;

        #region commands callbacks

        /// <summary>
        /// Opens the popup that asks for the user to share with and passes it the current list;
        /// PushAsync is not awaited, so only exceptions thrown before it returns reach the catch.
        /// </summary>
        private void ShareWith(object obj)
        {
            try
            {
                PopupNavigation.PushAsync(new GetUserIDSharedListPopup(_listShopping));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes every product of the list one at a time through the server, then posts the
        /// shared-list change; when there are no groups it only shows an info toast.
        /// </summary>
        private async void ClearList(object obj)
        {
            try
            {
                // This counts groups, not products; grouping in LoadAsync never yields an empty
                // group and Delete(Model.ListShoppingProduct) drops groups it empties, so zero
                // groups means no products.
                if (ListShoppingProductGrouped.Count <= 0)
                {
                    _notificator.HideAll();
                    await _notificator.Notify(ToastNotificationType.Info, AppResources.apptitle_message,
                        AppResources.list_is_empty_listshopping, TimeSpan.FromSeconds(3));
                    return;
                }

                // Each element is typed Model.ListShoppingProduct, so overload resolution binds
                // this call to Delete(Model.ListShoppingProduct), the single-item removal, and not
                // to Delete(object), which asks to delete the whole list. Each removal is awaited,
                // so the toast and the shared-list change below follow the last one.
                foreach (var items in ListShoppingProductGrouped.ToList())
                    foreach (var listShoppingProduct in items.ToList())
                        await Delete(listShoppingProduct);

                // Reached even when some single deletions failed, since
                // Delete(Model.ListShoppingProduct) shows its own error toast and returns
                // normally.
                await _notificator.Notify(ToastNotificationType.Success, AppResources.apptitle_message,
                    AppResources.shopping_list_empty, TimeSpan.FromSeconds(2));

                await
                    _listShoppingApi.PostChangeSharedlist(App.CurrentConfiguration.WebApiAddress,
                        App.DatabaseUser.GetItems().First().IDClient);
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

        /// <summary>
        /// metodo que deleta a lista compartilhada atual
        /// </summary>
        private async void Delete(object obj)
        {
            // Deletes the whole shared list; this server call passes only the client and list ids,
            // unlike the per-product DeleteCartProduct call that also passes IDProductList.
            try
            {
                // Nothing happens unless the user answers yes to the question.
                if (await App.ShowQuestion("ScannPrice", "Deseja excluir está lista compartilhada", "Sim", "Não"))
                {
                    // deleto do servidor remoto
                    var result = await _listShoppingApi.DeleteCartProduct(App.CurrentConfiguration.WebApiAddress,
                       App.DatabaseUser.GetItems().First().IDClient,
                       _listShopping.IDListShopping);

                    // When the server refuses the deletion, the list stays as it is: on the
                    // server, for its guests and on the screen.
                    if (!result)
                    {
                        await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
                        return;
                    }

                    // Runs only after the server accepted the deletion; it passes the list id and
                    // name, and its result is not checked.
                    await _listShoppingApi.DeleteSharedlist(App.CurrentConfiguration.WebApiAddress, _listShopping.IDListShopping, _listShopping.ListName);

                    // deleto da interface
                    ListShoppingProductGrouped.Clear();

                    await _notificator.Notify(ToastNotificationType.Success, AppResources.apptitle_message, "Lista deletada", TimeSpan.FromSeconds(2));

                    // removo da lista de listas
                    _selectShoppingListViewModel.ListShoppings.Remove(_listShopping);

                    // Popping comes last, after the list has already been removed from the
                    // selection screen's collection.
                    await _listShoppingView.Navigation.PopAsync();
                }
            }
            catch (Exception)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

        /// <summary>
        /// Todos os itens da lista passam a ter quantidade zerada
        /// </summary>
        private async void ZeroAmountHome(object obj)
        {
            // Sets every amount to zero: first one call for the whole list, then one call per
            // product carrying amount 0 and the product's current MarkBuy, with the local Amount
            // set as each call finishes.
            try
            {
                if (ListShoppingProductGrouped.Count <= 0)
                {
                    _notificator.HideAll();
                    await _notificator.Notify(ToastNotificationType.Info, AppResources.apptitle_message,
                        AppResources.list_is_empty_listshopping, TimeSpan.FromSeconds(3));
                    return;
                }

                var result = await _listShoppingApi.PutListShoppingZeroAmounts(App.CurrentConfiguration.WebApiAddress,
                       App.DatabaseUser.GetItems().First().IDClient,
                       _listShopping.IDListShopping);

                if (!result)
                    await
                        _notificator.Notify(ToastNotificationType.Error, ":(",
                            AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));

                // The loop body changes only item properties, never the collections, so
                // enumerating the live collection with foreach stays valid.
                foreach (var items in ListShoppingProductGrouped)
                foreach (var listShoppingProduct in items)
                {
                    await
                        _listShoppingApi.PutListShoppingChange(App.CurrentConfiguration.WebApiAddress,
                            App.DatabaseUser.GetItems().First().IDClient, listShoppingProduct.IDProductList, 0,
                            listShoppingProduct.MarkBuy, _listShopping.IDListShopping);

                    // fazemos a mesma alteração na interface aqui
                    listShoppingProduct.Amount = 0;
                }

                // Posted once after the loop, not once per product.
                await
                    _listShoppingApi.PostChangeSharedlist(App.CurrentConfiguration.WebApiAddress,
                        App.DatabaseUser.GetItems().First().IDClient); ;
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

        /// <summary>
        /// Todos os itens marcados são desmarcados
        /// </summary>
        private async void UncheckAll(object obj)
        {
            // Clears MarkBuy on every product: each call sends the product's current Amount with
            // MarkBuy false, then the local item is set to match, so no reload is needed.
            try
            {
                if (ListShoppingProductGrouped.Count <= 0)
                {
                    _notificator.HideAll();
                    await _notificator.Notify(ToastNotificationType.Info, AppResources.apptitle_message,
                        AppResources.list_is_empty_listshopping, TimeSpan.FromSeconds(3));
                    return;
                }

                foreach (var items in ListShoppingProductGrouped)
                    foreach (var listShoppingProduct in items)
                    {
                        await
                             _listShoppingApi.PutListShoppingChange(App.CurrentConfiguration.WebApiAddress,
                            App.DatabaseUser.GetItems().First().IDClient, listShoppingProduct.IDProductList,
                            listShoppingProduct.Amount, false, _listShopping.IDListShopping);

                        // fazemos a mesma alteração na interface aqui
                        listShoppingProduct.MarkBuy = false;
                    }

                // As in ZeroAmountHome, the shared-list change is posted once after all products.
                await
                    _listShoppingApi.PostChangeSharedlist(App.CurrentConfiguration.WebApiAddress,
                        App.DatabaseUser.GetItems().First().IDClient); ;
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

        /// <summary>
        /// metodo que sai da lista compartilhada atual
        /// </summary>
        private async void ExitSharedList(object obj)
        {
            try
            {
                // Leaving happens only after a yes answer; an owner never gets this action,
                // because IsSharedVisibleExitList is false for lists the user owns.
                if (await App.ShowQuestion("ScannPrice", "Deseja sair desta lista compartilhada", "Sim", "Não"))
                {
                    // The call passes the list id, the client id and the list name; its result is
                    // not checked before the app switches pages.
                    await
                    _listShoppingApi.ExitSharedList(App.CurrentConfiguration.WebApiAddress,
                        _listShopping.IDListShopping, App.DatabaseUser.GetItems().First().IDClient, _listShopping.ListName);

                    //Determinando que  é a primeira página da aplicação
                    App.Current.Properties["selectedPageBeforeUserRegistration"] = typeof(SelectShoppingListPage);
                    // The two Properties entries record SelectShoppingListPage as the starting
                    // page and set the first-registration flag before ShowMainPage is called; this
                    // page is not popped here.
                    App.Current.Properties["firtRegistrationAction"] = true;
                    // mudo a MasterPage
                    App.Current.ShowMainPage();
                }
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

        #endregion

        /// <summary>
        /// variavel de lista agrupada par ser alterada na UI
        /// </summary>
        public ObservableCollection<Grouping<string, Model.ListShoppingProduct>> ListShoppingProductGrouped
        {
            get { return _listShoppingProductGrouped; }
            set
            {
                // LoadAsync assigns a new collection each time, and this setter raises
                // PropertyChanged on each assignment, with no equality check.
                _listShoppingProductGrouped = value;
                OnPropertyChanged();
            }
        }

        #region Construtor

        /// <summary>
        /// Takes the list, its hosting page and the selection view model; the API, message and
        /// toast services come from the Xamarin.Forms DependencyService.
        /// </summary>
        public ListShoppingViewModel(Model.ListShopping listShopping, ListShopping listShoppingView,
            SelectShoppingListViewModel selectShoppingListViewModel)
        {
            _listShopping = listShopping;
            _listShoppingView = listShoppingView;
            _selectShoppingListViewModel = selectShoppingListViewModel;
            _listShoppingApi = DependencyService.Get<IListShoppingApi>();
            _messageServices = DependencyService.Get<IMessageService>();
            _notificator = DependencyService.Get<IToastNotificator>();

            var user = App.DatabaseUser.GetItems().FirstOrDefault();
            // Both flags need IsPersonal to be non-null and false, and then differ only by
            // ownership. Example: a non-personal list with IDClient 7 viewed by client 7 gives
            // IsSharedVisible true and IsSharedVisibleExitList false; viewed by client 9 it gives
            // the reverse; IsPersonal null or true gives both false.
            IsSharedVisible = listShopping.IsPersonal != null && !(bool)listShopping.IsPersonal && listShopping.IDClient == user.IDClient;
            IsSharedVisibleExitList = listShopping.IsPersonal != null && !(bool)listShopping.IsPersonal && listShopping.IDClient != user.IDClient;

            // The items are created here but not attached; ConfigureToolBarIcons adds them, so it
            // has to run after construction.
            InitToolBarItens();
        }

        /// <summary>
        /// Builds three secondary toolbar items bound to the share, exit and delete commands, each
        /// with the page as its parent.
        /// </summary>
        private void InitToolBarItens()
        {
            _shareToolbarItem = new ToolbarItem
            {
                Order = ToolbarItemOrder.Secondary,
                Command = ShareWithCommand,
                Text = "Compartilhar",
                Parent = _listShoppingView,
                Icon = "list_shopping_sharing.png"
            };

            _exitListToolbarItem = new ToolbarItem
            {
                Order = ToolbarItemOrder.Secondary,
                Command = ExitListCommand,
                Text = "sair da lista",
                Parent = _listShoppingView,
                Icon = "list_shopping_page_exit_shared_list.png"
            };

            _deleteToolbarItem = new ToolbarItem
            {
                Order = ToolbarItemOrder.Secondary,
                Command = DeleteCommand,
                Text = "Deletar",
                Parent = _listShoppingView,
                Icon = "list_shopping_page_delete.png"
            };
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Fetches all products of the list for the first local user and rebuilds the grouped
        /// collection; with no local user it leaves the collection as it was.
        /// </summary>
        public async Task LoadAsync()
        {
            try
            {
                var user = App.DatabaseUser.GetItems().FirstOrDefault();

                if (user != null)
                {
                    _rawList = await
                        _listShoppingApi.GetAllListShoppingProducts(App.CurrentConfiguration.WebApiAddress,
                            user.IDClient, _listShopping.IDListShopping);

                    // Groups products by Sector, orders the groups by sector key and the products
                    // inside each group by Product. Example: sector keys B, A, A give group A with
                    // two products first, then group B with one.
                    var productsSelecionados = from product in _rawList
                                               group product by product.Sector
                                                   into productGroup
                                                   orderby productGroup.Key
                                                   select new Grouping<string, Model.ListShoppingProduct>(productGroup.Key, from x in productGroup orderby x.Product select x);

                    // A new collection replaces the old one instead of being edited in place, so
                    // the setter notifies the view once.
                    ListShoppingProductGrouped = new ObservableCollection<Grouping<string, Model.ListShoppingProduct>>(productsSelecionados);
                }
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

        public void IncludeItens(object obj)
        {
        }

        #region IMarkItems

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name, so the setters
        /// call this with no argument.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Toggles MarkBuy on the product before the server call, sends the new state with the
        /// current Amount, and on a true result copies it to every item with the same
        /// IDListShoppingProduct.
        /// </summary>
        public async void MarkItem(Model.ListShoppingProduct productList)
        {
            try
            {
                productList.MarkBuy = !productList.MarkBuy;

                // manda atualizar no servidor remoto
                var services =
                    await _listShoppingApi.PutListShoppingChange(App.CurrentConfiguration.WebApiAddress,
                        App.DatabaseUser.GetItems().First().IDClient, productList.IDProductList,
                        productList.Amount, productList.MarkBuy, _listShopping.IDListShopping);

                if (!services)
                {
                    await _notificator.Notify(ToastNotificationType.Error, ":(",
                        AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
                    return;
                }

                #region faco alteracao na interface, caso contrario sera necessario atualizar a pagina 

                // The match is by IDListShoppingProduct, so any item with that id is updated,
                // whether or not it is the same object as productList.
                foreach (var items in ListShoppingProductGrouped)
                foreach (var item in items)
                    if (item.IDListShoppingProduct == productList.IDListShoppingProduct)
                        item.MarkBuy = productList.MarkBuy;

                #endregion

                // Reached only after a true result, since a false result returns above.
                await
                    _listShoppingApi.PostChangeSharedlist(App.CurrentConfiguration.WebApiAddress,
                        App.DatabaseUser.GetItems().First().IDClient); ;
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

        #endregion

        #region ISaveItems

        /// <summary>
        /// Sends the product's current Amount and MarkBuy to the server, copies the Amount to every
        /// item with the same IDListShoppingProduct, then posts the shared-list change.
        /// </summary>
        public async void Save(Model.ListShoppingProduct productList)
        {
            try
            {
                var services = await _listShoppingApi.PutListShoppingChange(App.CurrentConfiguration.WebApiAddress,
                    App.DatabaseUser.GetItems().First().IDClient,
                    productList.IDProductList, productList.Amount, productList.MarkBuy, _listShopping.IDListShopping);

                if (!services)
                {
                    await _notificator.Notify(ToastNotificationType.Error, ":(",
                        AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
                }

                #region faco a alteracao na interface

                foreach (var items in ListShoppingProductGrouped)
                foreach (var item in items)
                    if (item.IDListShoppingProduct == productList.IDListShoppingProduct)
                        item.Amount = productList.Amount;

                #endregion

                await
                    _listShoppingApi.PostChangeSharedlist(App.CurrentConfiguration.WebApiAddress,
                        App.DatabaseUser.GetItems().First().IDClient); ;
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

        #endregion

        #region ICanDeleteItems

        /// <summary>
        /// Removes one product: the server delete takes the client id, the product's IDProductList
        /// and the list id; only on a true result is it removed locally, after which the whole
        /// collection is reloaded.
        /// </summary>
        public async Task Delete(Model.ListShoppingProduct productList)
        {
            try
            {
                var result =
                    await _listShoppingApi.DeleteCartProduct(App.CurrentConfiguration.WebApiAddress,
                        App.DatabaseUser.GetItems().First().IDClient, productList.IDProductList,
                        _listShopping.IDListShopping);

                if (!result)
                {
                    await _notificator.Notify(ToastNotificationType.Error, ":(",
                        AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
                    return;
                }

        #region faco a alteração na interface

                // Index loops are used because items and groups are removed during the scan;
                // removing from an ObservableCollection while a foreach enumerates it throws
                // InvalidOperationException.
                for (var i = 0; i < ListShoppingProductGrouped.Count; i++)
                {
                    var shoppingProducts = ListShoppingProductGrouped[i];
                    for (var x = 0; x < shoppingProducts.Count; x++)
                    {
                        var item = shoppingProducts[x];
                        if (item.IDListShoppingProduct == productList.IDListShoppingProduct)
                        {
                            // A group left with no items is removed, so the empty checks in
                            // ClearList, ZeroAmountHome and UncheckAll never see an empty group.
                            shoppingProducts.Remove(item);

                            // se não ouver mais itens, então removo o grupo pois ele está vazio
                            if (shoppingProducts.Count == 0)
                                ListShoppingProductGrouped.Remove(shoppingProducts);
                        }
                    }
                }

        #endregion

                // atualiza e recria a lista inteira de shoppingProducts aqui, apenas para garantir 100%
                await LoadAsync();

                // Posted after the reload; when ClearList calls this method for each product, the
                // post happens once per product and once more at the end of ClearList.
                await
                    _listShoppingApi.PostChangeSharedlist(App.CurrentConfiguration.WebApiAddress,
                        App.DatabaseUser.GetItems().First().IDClient);
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

        /// <summary>
        /// Adds each toolbar item only when its flag is true and the page does not already have it,
        /// so repeated calls add no duplicates. The owner of a shared list gets share and delete, a
        /// guest gets exit, and a personal list gets none. Items already added are not removed
        /// here.
        /// </summary>
        public void ConfigureToolBarIcons()
        {
            // se a lista e compartilhada
            if (IsSharedVisible && !_listShoppingView.ToolbarItems.Contains(_shareToolbarItem))
                _listShoppingView.ToolbarItems.Add(_shareToolbarItem);

            // se quem esta logado e convidado na lista compartilhada, então mostro icone, para ele sair da lista, caso queira.
            if (IsSharedVisibleExitList && !_listShoppingView.ToolbarItems.Contains(_exitListToolbarItem))
                _listShoppingView.ToolbarItems.Add(_exitListToolbarItem);

            // se a lista e compartilhada
            if (IsSharedVisible && !_listShoppingView.ToolbarItems.Contains(_deleteToolbarItem))
                _listShoppingView.ToolbarItems.Add(_deleteToolbarItem);
        }

        #endregion

        #endregion
    }
}
