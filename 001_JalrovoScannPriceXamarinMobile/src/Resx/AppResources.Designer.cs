namespace Jalrovo.ScannPriceXamarin.Mobile.Resx {
    using System.Reflection;
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipado, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente,
    // ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache, usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Jalrovo.ScannPriceXamarin.Mobile.Resx.AppResources", typeof(AppResources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do encadeador atual para todas as
        ///   pesquisas de recursos usando essa classe de recurso fortemente tipado.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string about_aboutpage {
            get {
                return ResourceManager.GetString("about_aboutpage", resourceCulture);
            }
        }

        public static string about_app {
            get {
                return ResourceManager.GetString("about_app", resourceCulture);
            }
        }

        public static string accumulated_points {
            get {
                return ResourceManager.GetString("accumulated_points", resourceCulture);
            }
        }
        
        public static string action {
            get {
                return ResourceManager.GetString("action", resourceCulture);
            }
        }
        
        public static string active {
            get {
                return ResourceManager.GetString("active", resourceCulture);
            }
        }
        
        public static string add_items_to_shopping_list {
            get {
                return ResourceManager.GetString("add_items_to_shopping_list", resourceCulture);
            }
        }
        
        public static string add_new_list {
            get {
                return ResourceManager.GetString("add_new_list", resourceCulture);
            }
        }
        
        public static string add_products_listshopping {
            get {
                return ResourceManager.GetString("add_products_listshopping", resourceCulture);
            }
        }
        
        public static string added_to_cart_cartpage {
            get {
                return ResourceManager.GetString("added_to_cart_cartpage", resourceCulture);
            }
        }
        
        public static string added_to_listshopping {
            get {
                return ResourceManager.GetString("added_to_listshopping", resourceCulture);
            }
        }
        
        public static string additional_comments_searchpage {
            get {
                return ResourceManager.GetString("additional_comments_searchpage", resourceCulture);
            }
        }
        
        public static string address_our_shops_contactpage {
            get {
                return ResourceManager.GetString("address_our_shops_contactpage", resourceCulture);
            }
        }
        
        public static string all_products_prices_aboutpage {
            get {
                return ResourceManager.GetString("all_products_prices_aboutpage", resourceCulture);
            }
        }
        
        public static string already_user {
            get {
                return ResourceManager.GetString("already_user", resourceCulture);
            }
        }
        
        public static string amount_cartpage {
            get {
                return ResourceManager.GetString("amount_cartpage", resourceCulture);
            }
        }
        
        public static string an_error_has_occurred_trylater {
            get {
                return ResourceManager.GetString("an_error_has_occurred_trylater", resourceCulture);
            }
        }
        
        public static string an_error_ocorred_in_ours_server_searchpage {
            get {
                return ResourceManager.GetString("an_error_ocorred_in_ours_server_searchpage", resourceCulture);
            }
        }
        
        public static string api_address_properties {
            get {
                return ResourceManager.GetString("api_address_properties", resourceCulture);
            }
        }
        
        public static string app_about {
            get {
                return ResourceManager.GetString("app_about", resourceCulture);
            }
        }
        
        public static string apptitle_message {
            get {
                return ResourceManager.GetString("apptitle_message", resourceCulture);
            }
        }
        
        public static string attention {
            get {
                return ResourceManager.GetString("attention", resourceCulture);
            }
        }
        
        public static string back {
            get {
                return ResourceManager.GetString("back", resourceCulture);
            }
        }
        
        public static string balance {
            get {
                return ResourceManager.GetString("balance", resourceCulture);
            }
        }
        
        public static string be_very_welcome_loginpage {
            get {
                return ResourceManager.GetString("be_very_welcome_loginpage", resourceCulture);
            }
        }
        
        public static string be_very_welcome_loginpage1 {
            get {
                return ResourceManager.GetString("be_very_welcome_loginpage1", resourceCulture);
            }
        }
        
        public static string be_welcome_loginpage {
            get {
                return ResourceManager.GetString("be_welcome_loginpage", resourceCulture);
            }
        }
        
        public static string be_welcome_loginpage1 {
            get {
                return ResourceManager.GetString("be_welcome_loginpage1", resourceCulture);
            }
        }
        
        public static string benefit {
            get {
                return ResourceManager.GetString("benefit", resourceCulture);
            }
        }
        
        public static string best_buy {
            get {
                return ResourceManager.GetString("best_buy", resourceCulture);
            }
        }
        
        public static string best_email {
            get {
                return ResourceManager.GetString("best_email", resourceCulture);
            }
        }
        
        public static string brazil {
            get {
                return ResourceManager.GetString("brazil", resourceCulture);
            }
        }
        
        public static string brazil_address_contactpage {
            get {
                return ResourceManager.GetString("brazil_address_contactpage", resourceCulture);
            }
        }
        
        public static string brazil_contactpage {
            get {
                return ResourceManager.GetString("brazil_contactpage", resourceCulture);
            }
        }
        
        public static string but_cart {
            get {
                return ResourceManager.GetString("but_cart", resourceCulture);
            }
        }
        
        public static string cancel {
            get {
                return ResourceManager.GetString("cancel", resourceCulture);
            }
        }
        
        public static string cancel_addcartpopup {
            get {
                return ResourceManager.GetString("cancel_addcartpopup", resourceCulture);
            }
        }
        
        public static string cancel_addlistpopup {
            get {
                return ResourceManager.GetString("cancel_addlistpopup", resourceCulture);
            }
        }
        
        public static string cancel_editcartpopup {
            get {
                return ResourceManager.GetString("cancel_editcartpopup", resourceCulture);
            }
        }
        
        public static string cancel_editshoppingpopup {
            get {
                return ResourceManager.GetString("cancel_editshoppingpopup", resourceCulture);
            }
        }
        
        public static string cart_empty_cartpage {
            get {
                return ResourceManager.GetString("cart_empty_cartpage", resourceCulture);
            }
        }
        
        public static string cart_title_cartpage {
            get {
                return ResourceManager.GetString("cart_title_cartpage", resourceCulture);
            }
        }
        
        public static string category_listgrouped {
            get {
                return ResourceManager.GetString("category_listgrouped", resourceCulture);
            }
        }
        
        public static string cep {
            get {
                return ResourceManager.GetString("cep", resourceCulture);
            }
        }
        
        public static string cepNumber {
            get {
                return ResourceManager.GetString("cepNumber", resourceCulture);
            }
        }
        
        public static string changed_with_success_createuserpage {
            get {
                return ResourceManager.GetString("changed_with_success_createuserpage", resourceCulture);
            }
        }

        public static string city {
            get {
                return ResourceManager.GetString("city", resourceCulture);
            }
        }

        public static string cleaning_and_organization_searchpage {
            get {
                return ResourceManager.GetString("cleaning_and_organization_searchpage", resourceCulture);
            }
        }
        
        public static string clear_cart_cartpage {
            get {
                return ResourceManager.GetString("clear_cart_cartpage", resourceCulture);
            }
        }
        
        public static string clear_list_listshopping {
            get {
                return ResourceManager.GetString("clear_list_listshopping", resourceCulture);
            }
        }
        
        public static string client {
            get {
                return ResourceManager.GetString("client", resourceCulture);
            }
        }
        
        public static string close {
            get {
                return ResourceManager.GetString("close", resourceCulture);
            }
        }
        
        public static string closed {
            get {
                return ResourceManager.GetString("closed", resourceCulture);
            }
        }
        
        public static string config_saved_configpage {
            get {
                return ResourceManager.GetString("config_saved_configpage", resourceCulture);
            }
        }
        
        public static string configs {
            get {
                return ResourceManager.GetString("configs", resourceCulture);
            }
        }
        
        public static string configs_already_save_configpage {
            get {
                return ResourceManager.GetString("configs_already_save_configpage", resourceCulture);
            }
        }
        
        public static string confirm {
            get {
                return ResourceManager.GetString("confirm", resourceCulture);
            }
        }
        
        public static string confirm_addcartpopup {
            get {
                return ResourceManager.GetString("confirm_addcartpopup", resourceCulture);
            }
        }
        
        public static string confirm_addlistpopup {
            get {
                return ResourceManager.GetString("confirm_addlistpopup", resourceCulture);
            }
        }
        
        public static string confirm_editcartpopup {
            get {
                return ResourceManager.GetString("confirm_editcartpopup", resourceCulture);
            }
        }
        
        public static string confirm_editshoppingpopup {
            get {
                return ResourceManager.GetString("confirm_editshoppingpopup", resourceCulture);
            }
        }

        public static string congratulations {
            get {
                return ResourceManager.GetString("congratulations", resourceCulture);
            }
        }
        
        public static string congratulations_points {
            get {
                return ResourceManager.GetString("congratulations_points", resourceCulture);
            }
        }
        
        public static string contact {
            get {
                return ResourceManager.GetString("contact", resourceCulture);
            }
        }
        
        public static string contatct_us {
            get {
                return ResourceManager.GetString("contatct_us", resourceCulture);
            }
        }
        
        public static string could_not_find_searchpage {
            get {
                return ResourceManager.GetString("could_not_find_searchpage", resourceCulture);
            }
        }
        
        public static string coupon_history {
            get {
                return ResourceManager.GetString("coupon_history", resourceCulture);
            }
        }
        
        public static string coupon_number {
            get {
                return ResourceManager.GetString("coupon_number", resourceCulture);
            }
        }
        
        public static string create_new_list {
            get {
                return ResourceManager.GetString("create_new_list", resourceCulture);
            }
        }
        
        public static string cript_wifi_properties {
            get {
                return ResourceManager.GetString("cript_wifi_properties", resourceCulture);
            }
        }

        public static string currency_searchpage {
            get {
                return ResourceManager.GetString("currency_searchpage", resourceCulture);
            }
        }
        
        public static string current_balance {
            get {
                return ResourceManager.GetString("current_balance", resourceCulture);
            }
        }
        
        public static string current_points {
            get {
                return ResourceManager.GetString("current_points", resourceCulture);
            }
        }
        
        public static string customer_identifier {
            get {
                return ResourceManager.GetString("customer_identifier", resourceCulture);
            }
        }
        
        public static string customer_service_at_butchery_searchpage {
            get {
                return ResourceManager.GetString("customer_service_at_butchery_searchpage", resourceCulture);
            }
        }
        
        public static string customer_service_in_bakery_searchpage {
            get {
                return ResourceManager.GetString("customer_service_in_bakery_searchpage", resourceCulture);
            }
        }
        
        public static string customer_service_in_cash_searchpage {
            get {
                return ResourceManager.GetString("customer_service_in_cash_searchpage", resourceCulture);
            }
        }
        
        public static string custumer_identifier {
            get {
                return ResourceManager.GetString("custumer_identifier", resourceCulture);
            }
        }
        
        public static string date {
            get {
                return ResourceManager.GetString("date", resourceCulture);
            }
        }
        
        public static string date_rescue {
            get {
                return ResourceManager.GetString("date_rescue", resourceCulture);
            }
        }
        
        public static string dateofbirth_createuserpage {
            get {
                return ResourceManager.GetString("dateofbirth_createuserpage", resourceCulture);
            }
        }
        
        public static string default_qrcode_properties {
            get {
                return ResourceManager.GetString("default_qrcode_properties", resourceCulture);
            }
        }
        
        public static string delete_recipe {
            get {
                return ResourceManager.GetString("delete_recipe", resourceCulture);
            }
        }
        
        public static string deselect_all_listshopping {
            get {
                return ResourceManager.GetString("deselect_all_listshopping", resourceCulture);
            }
        }
        
        public static string details_promotionpage {
            get {
                return ResourceManager.GetString("details_promotionpage", resourceCulture);
            }
        }
        
        public static string discharge {
            get {
                return ResourceManager.GetString("discharge", resourceCulture);
            }
        }
        
        public static string discharge_options {
            get {
                return ResourceManager.GetString("discharge_options", resourceCulture);
            }
        }
        
        public static string emai_exist {
            get {
                return ResourceManager.GetString("emai_exist", resourceCulture);
            }
        }
        
        public static string email_createuserpage {
            get {
                return ResourceManager.GetString("email_createuserpage", resourceCulture);
            }
        }
        
        public static string ente_your_login {
            get {
                return ResourceManager.GetString("ente_your_login", resourceCulture);
            }
        }
        
        public static string enter_identifier {
            get {
                return ResourceManager.GetString("enter_identifier", resourceCulture);
            }
        }
        
        public static string enter_name_list_shooping {
            get {
                return ResourceManager.GetString("enter_name_list_shooping", resourceCulture);
            }
        }
        
        public static string error_at_qrcode_reading_loginpage {
            get {
                return ResourceManager.GetString("error_at_qrcode_reading_loginpage", resourceCulture);
            }
        }
        
        public static string error_at_send_search_data_starcontrol {
            get {
                return ResourceManager.GetString("error_at_send_search_data_starcontrol", resourceCulture);
            }
        }
        
        public static string error_server {
            get {
                return ResourceManager.GetString("error_server", resourceCulture);
            }
        }
        
        public static string female_createuserpage {
            get {
                return ResourceManager.GetString("female_createuserpage", resourceCulture);
            }
        }
        
        public static string for_more_info_contatct_us {
            get {
                return ResourceManager.GetString("for_more_info_contatct_us", resourceCulture);
            }
        }
        
        public static string forgot_my_password {
            get {
                return ResourceManager.GetString("forgot_my_password", resourceCulture);
            }
        }
        
        public static string forgot_password {
            get {
                return ResourceManager.GetString("forgot_password", resourceCulture);
            }
        }
        
        public static string found_everything_searchpage {
            get {
                return ResourceManager.GetString("found_everything_searchpage", resourceCulture);
            }
        }
        
        public static string general_evaluation_searchpage {
            get {
                return ResourceManager.GetString("general_evaluation_searchpage", resourceCulture);
            }
        }
        
        public static string get_in {
            get {
                return ResourceManager.GetString("get_in", resourceCulture);
            }
        }
        
        public static string get_notifications {
            get {
                return ResourceManager.GetString("get_notifications", resourceCulture);
            }
        }
        
        public static string hello_loginpage {
            get {
                return ResourceManager.GetString("hello_loginpage", resourceCulture);
            }
        }
        
        public static string hello_loginpage1 {
            get {
                return ResourceManager.GetString("hello_loginpage1", resourceCulture);
            }
        }
        
        public static string hello_welcome_createuserpage {
            get {
                return ResourceManager.GetString("hello_welcome_createuserpage", resourceCulture);
            }
        }
        
        public static string history {
            get {
                return ResourceManager.GetString("history", resourceCulture);
            }
        }
        
        public static string identify_the_best_option {
            get {
                return ResourceManager.GetString("identify_the_best_option", resourceCulture);
            }
        }
        
        public static string ignore_qr_code_properties {
            get {
                return ResourceManager.GetString("ignore_qr_code_properties", resourceCulture);
            }
        }
        
        public static string ignore_ssid_validation_properties {
            get {
                return ResourceManager.GetString("ignore_ssid_validation_properties", resourceCulture);
            }
        }
        
        public static string im_in_supermarket_loginpage {
            get {
                return ResourceManager.GetString("im_in_supermarket_loginpage", resourceCulture);
            }
        }
        
        public static string im_in_supermarket_loginpage1 {
            get {
                return ResourceManager.GetString("im_in_supermarket_loginpage1", resourceCulture);
            }
        }
        
        public static string im_not_in_supermarket_loginpage {
            get {
                return ResourceManager.GetString("im_not_in_supermarket_loginpage", resourceCulture);
            }
        }
        
        public static string im_not_in_supermarket_loginpage1 {
            get {
                return ResourceManager.GetString("im_not_in_supermarket_loginpage1", resourceCulture);
            }
        }
        
        public static string information_is_already_saved_createuserpage {
            get {
                return ResourceManager.GetString("information_is_already_saved_createuserpage", resourceCulture);
            }
        }
        
        public static string ingredients_recipedetails {
            get {
                return ResourceManager.GetString("ingredients_recipedetails", resourceCulture);
            }
        }
        
        public static string input {
            get {
                return ResourceManager.GetString("input", resourceCulture);
            }
        }
        
        public static string input_the_code_searchpage {
            get {
                return ResourceManager.GetString("input_the_code_searchpage", resourceCulture);
            }
        }
        
        public static string invalid_qr_code_try_again_loginpage {
            get {
                return ResourceManager.GetString("invalid_qr_code_try_again_loginpage", resourceCulture);
            }
        }
        
        public static string list_is_empty_listshopping {
            get {
                return ResourceManager.GetString("list_is_empty_listshopping", resourceCulture);
            }
        }
        
        public static string login {
            get {
                return ResourceManager.GetString("login", resourceCulture);
            }
        }
        
        public static string login_facebook {
            get {
                return ResourceManager.GetString("login_facebook", resourceCulture);
            }
        }
        
        public static string logout_properties {
            get {
                return ResourceManager.GetString("logout_properties", resourceCulture);
            }
        }
        
        public static string make_discharge_money {
            get {
                return ResourceManager.GetString("make_discharge_money", resourceCulture);
            }
        }
        
        public static string make_discharge_percent {
            get {
                return ResourceManager.GetString("make_discharge_percent", resourceCulture);
            }
        }
        
        public static string make_registration {
            get {
                return ResourceManager.GetString("make_registration", resourceCulture);
            }
        }
        
        public static string male_createuserpage {
            get {
                return ResourceManager.GetString("male_createuserpage", resourceCulture);
            }
        }
        
        public static string market {
            get {
                return ResourceManager.GetString("market", resourceCulture);
            }
        }
        
        public static string matriz_database_properties {
            get {
                return ResourceManager.GetString("matriz_database_properties", resourceCulture);
            }
        }
        
        public static string method_of_preparation_recipedetails {
            get {
                return ResourceManager.GetString("method_of_preparation_recipedetails", resourceCulture);
            }
        }
        
        public static string msg_my_id_list_shooping {
            get {
                return ResourceManager.GetString("msg_my_id_list_shooping", resourceCulture);
            }
        }
        
        public static string msg_my_id_points {
            get {
                return ResourceManager.GetString("msg_my_id_points", resourceCulture);
            }
        }
        
        public static string msg_points_erp {
            get {
                return ResourceManager.GetString("msg_points_erp", resourceCulture);
            }
        }
        
        public static string my_id {
            get {
                return ResourceManager.GetString("my_id", resourceCulture);
            }
        }
        
        public static string my_id_client {
            get {
                return ResourceManager.GetString("my_id_client", resourceCulture);
            }
        }
        
        public static string my_points {
            get {
                return ResourceManager.GetString("my_points", resourceCulture);
            }
        }
        
        public static string name_createuserpage {
            get {
                return ResourceManager.GetString("name_createuserpage", resourceCulture);
            }
        }
        
        public static string near_qrcode_loginpage {
            get {
                return ResourceManager.GetString("near_qrcode_loginpage", resourceCulture);
            }
        }
        
        public static string neighborhood {
            get {
                return ResourceManager.GetString("neighborhood", resourceCulture);
            }
        }
        
        public static string no {
            get {
                return ResourceManager.GetString("no", resourceCulture);
            }
        }
        
        public static string no_connection {
            get {
                return ResourceManager.GetString("no_connection", resourceCulture);
            }
        }
        
        public static string no_offers {
            get {
                return ResourceManager.GetString("no_offers", resourceCulture);
            }
        }
        
        public static string not_values {
            get {
                return ResourceManager.GetString("not_values", resourceCulture);
            }
        }
        
        public static string number {
            get {
                return ResourceManager.GetString("number", resourceCulture);
            }
        }
        
        public static string off_purchase {
            get {
                return ResourceManager.GetString("off_purchase", resourceCulture);
            }
        }
        
        public static string offer_valid_until_promdetails {
            get {
                return ResourceManager.GetString("offer_valid_until_promdetails", resourceCulture);
            }
        }
        
        public static string offer_valid_until_promgroup {
            get {
                return ResourceManager.GetString("offer_valid_until_promgroup", resourceCulture);
            }
        }
        
        public static string offer_valide_searchpage {
            get {
                return ResourceManager.GetString("offer_valide_searchpage", resourceCulture);
            }
        }
        
        public static string offers_a_tool {
            get {
                return ResourceManager.GetString("offers_a_tool", resourceCulture);
            }
        }

        public static string ok {
            get {
                return ResourceManager.GetString("ok", resourceCulture);
            }
        }
        
        public static string only_in_market {
            get {
                return ResourceManager.GetString("only_in_market", resourceCulture);
            }
        }
        
        public static string order_by_name_searchpage {
            get {
                return ResourceManager.GetString("order_by_name_searchpage", resourceCulture);
            }
        }
        
        public static string order_by_price_searchpage {
            get {
                return ResourceManager.GetString("order_by_price_searchpage", resourceCulture);
            }
        }
        
        public static string order_by_valuereference_searchpage {
            get {
                return ResourceManager.GetString("order_by_valuereference_searchpage", resourceCulture);
            }
        }
        
        public static string our_goal_is_to_serve_searchpage {
            get {
                return ResourceManager.GetString("our_goal_is_to_serve_searchpage", resourceCulture);
            }
        }
        
        public static string output {
            get {
                return ResourceManager.GetString("output", resourceCulture);
            }
        }
        
        public static string password_resend {
            get {
                return ResourceManager.GetString("password_resend", resourceCulture);
            }
        }
        
        public static string phone_createuserpage {
            get {
                return ResourceManager.GetString("phone_createuserpage", resourceCulture);
            }
        }
        
        public static string please_check_internet_loginpage {
            get {
                return ResourceManager.GetString("please_check_internet_loginpage", resourceCulture);
            }
        }
        
        public static string please_check_wifi_connection_loginpage {
            get {
                return ResourceManager.GetString("please_check_wifi_connection_loginpage", resourceCulture);
            }
        }
        
        public static string please_fill_all_fields_createuserpage {
            get {
                return ResourceManager.GetString("please_fill_all_fields_createuserpage", resourceCulture);
            }
        }
        
        public static string please_fill_put_valid_email_createuserpage {
            get {
                return ResourceManager.GetString("please_fill_put_valid_email_createuserpage", resourceCulture);
            }
        }
        
        public static string please_put_barcode_to_search_searchpage {
            get {
                return ResourceManager.GetString("please_put_barcode_to_search_searchpage", resourceCulture);
            }
        }
        
        public static string points {
            get {
                return ResourceManager.GetString("points", resourceCulture);
            }
        }
        
        public static string points_redeemed {
            get {
                return ResourceManager.GetString("points_redeemed", resourceCulture);
            }
        }
        
        public static string points_remaining {
            get {
                return ResourceManager.GetString("points_remaining", resourceCulture);
            }
        }
        
        public static string press_two_to_exit_promotionpage {
            get {
                return ResourceManager.GetString("press_two_to_exit_promotionpage", resourceCulture);
            }
        }
        
        public static string price_by_un_searchpage {
            get {
                return ResourceManager.GetString("price_by_un_searchpage", resourceCulture);
            }
        }
        
        public static string price_search {
            get {
                return ResourceManager.GetString("price_search", resourceCulture);
            }
        }
        
        public static string product_not_founded {
            get {
                return ResourceManager.GetString("product_not_founded", resourceCulture);
            }
        }
        
        public static string product_offer {
            get {
                return ResourceManager.GetString("product_offer", resourceCulture);
            }
        }
        
        public static string promotion_raffle {
            get {
                return ResourceManager.GetString("promotion_raffle", resourceCulture);
            }
        }
        
        public static string promotionClosed {
            get {
                return ResourceManager.GetString("promotionClosed", resourceCulture);
            }
        }
        
        public static string properties {
            get {
                return ResourceManager.GetString("properties", resourceCulture);
            }
        }
        
        public static string put_your_email {
            get {
                return ResourceManager.GetString("put_your_email", resourceCulture);
            }
        }
        
        public static string qtd {
            get {
                return ResourceManager.GetString("qtd", resourceCulture);
            }
        }
        
        public static string qtd_cartpage {
            get {
                return ResourceManager.GetString("qtd_cartpage", resourceCulture);
            }
        }
        
        public static string quantity_addcartpopup {
            get {
                return ResourceManager.GetString("quantity_addcartpopup", resourceCulture);
            }
        }
        
        public static string quantity_addlistpopup {
            get {
                return ResourceManager.GetString("quantity_addlistpopup", resourceCulture);
            }
        }
        
        public static string quantity_editcartpopup {
            get {
                return ResourceManager.GetString("quantity_editcartpopup", resourceCulture);
            }
        }
        
        public static string quantity_editshoppingpopup {
            get {
                return ResourceManager.GetString("quantity_editshoppingpopup", resourceCulture);
            }
        }
        
        public static string recipe_list_null {
            get {
                return ResourceManager.GetString("recipe_list_null", resourceCulture);
            }
        }
        
        public static string recipe_question {
            get {
                return ResourceManager.GetString("recipe_question", resourceCulture);
            }
        }
        
        public static string recipes {
            get {
                return ResourceManager.GetString("recipes", resourceCulture);
            }
        }
        
        public static string recipes_details {
            get {
                return ResourceManager.GetString("recipes_details", resourceCulture);
            }
        }
        
        public static string reconnect {
            get {
                return ResourceManager.GetString("reconnect", resourceCulture);
            }
        }
        
        public static string recover_password {
            get {
                return ResourceManager.GetString("recover_password", resourceCulture);
            }
        }
        
        public static string register_createuserpage {
            get {
                return ResourceManager.GetString("register_createuserpage", resourceCulture);
            }
        }
        
        public static string register_msg_promotion {
            get {
                return ResourceManager.GetString("register_msg_promotion", resourceCulture);
            }
        }
        
        public static string register_update {
            get {
                return ResourceManager.GetString("register_update", resourceCulture);
            }
        }
        
        public static string removed_editcartpopup {
            get {
                return ResourceManager.GetString("removed_editcartpopup", resourceCulture);
            }
        }
        
        public static string removed_editlistspopup {
            get {
                return ResourceManager.GetString("removed_editlistspopup", resourceCulture);
            }
        }
        
        public static string requiried_fields_createuserpage {
            get {
                return ResourceManager.GetString("requiried_fields_createuserpage", resourceCulture);
            }
        }
        
        public static string save_properties {
            get {
                return ResourceManager.GetString("save_properties", resourceCulture);
            }
        }
        
        public static string search {
            get {
                return ResourceManager.GetString("search", resourceCulture);
            }
        }
        
        public static string search_for {
            get {
                return ResourceManager.GetString("search_for", resourceCulture);
            }
        }
        
        public static string search_product_details {
            get {
                return ResourceManager.GetString("search_product_details", resourceCulture);
            }
        }
        
        public static string search_searchpage {
            get {
                return ResourceManager.GetString("search_searchpage", resourceCulture);
            }
        }
        
        public static string see_more_products_promotion {
            get {
                return ResourceManager.GetString("see_more_products_promotion", resourceCulture);
            }
        }
        
        public static string send {
            get {
                return ResourceManager.GetString("send", resourceCulture);
            }
        }
        
        public static string sent {
            get {
                return ResourceManager.GetString("sent", resourceCulture);
            }
        }
        
        public static string sex_createuserpage {
            get {
                return ResourceManager.GetString("sex_createuserpage", resourceCulture);
            }
        }
        
        public static string shared_list_invitation {
            get {
                return ResourceManager.GetString("shared_list_invitation", resourceCulture);
            }
        }
        
        public static string shopping_cart_emptied {
            get {
                return ResourceManager.GetString("shopping_cart_emptied", resourceCulture);
            }
        }
        
        public static string shopping_list {
            get {
                return ResourceManager.GetString("shopping_list", resourceCulture);
            }
        }
        
        public static string shopping_list_empty {
            get {
                return ResourceManager.GetString("shopping_list_empty", resourceCulture);
            }
        }
        
        public static string shopping_list_recipedetails {
            get {
                return ResourceManager.GetString("shopping_list_recipedetails", resourceCulture);
            }
        }
        
        public static string similar_products {
            get {
                return ResourceManager.GetString("similar_products", resourceCulture);
            }
        }
        
        public static string sort_by_price_cartpage {
            get {
                return ResourceManager.GetString("sort_by_price_cartpage", resourceCulture);
            }
        }
        
        public static string sort_names {
            get {
                return ResourceManager.GetString("sort_names", resourceCulture);
            }
        }
        
        public static string source_recipedetails {
            get {
                return ResourceManager.GetString("source_recipedetails", resourceCulture);
            }
        }
        
        public static string state {
            get {
                return ResourceManager.GetString("state", resourceCulture);
            }
        }
        
        public static string store_evaluation {
            get {
                return ResourceManager.GetString("store_evaluation", resourceCulture);
            }
        }
        
        public static string street {
            get {
                return ResourceManager.GetString("street", resourceCulture);
            }
        }
        
        public static string structure_shop_searchpage {
            get {
                return ResourceManager.GetString("structure_shop_searchpage", resourceCulture);
            }
        }
        
        public static string success_discharge_money {
            get {
                return ResourceManager.GetString("success_discharge_money", resourceCulture);
            }
        }
        
        public static string success_discharge_percent {
            get {
                return ResourceManager.GetString("success_discharge_percent", resourceCulture);
            }
        }
        
        public static string target_password_properties {
            get {
                return ResourceManager.GetString("target_password_properties", resourceCulture);
            }
        }
        
        public static string target_ssid_properties {
            get {
                return ResourceManager.GetString("target_ssid_properties", resourceCulture);
            }
        }
        
        public static string tell_us_which_products_searchpage {
            get {
                return ResourceManager.GetString("tell_us_which_products_searchpage", resourceCulture);
            }
        }
        
        public static string this_app_was_created_aboutpage {
            get {
                return ResourceManager.GetString("this_app_was_created_aboutpage", resourceCulture);
            }
        }
        
        public static string this_app_was_created_aboutpage1 {
            get {
                return ResourceManager.GetString("this_app_was_created_aboutpage1", resourceCulture);
            }
        }
        
        public static string this_app_was_created_createuserpage {
            get {
                return ResourceManager.GetString("this_app_was_created_createuserpage", resourceCulture);
            }
        }
        
        public static string this_version_loginpage {
            get {
                return ResourceManager.GetString("this_version_loginpage", resourceCulture);
            }
        }
        
        public static string this_version_loginpage1 {
            get {
                return ResourceManager.GetString("this_version_loginpage1", resourceCulture);
            }
        }
        
        public static string tks_make_avaliation_starcontrol {
            get {
                return ResourceManager.GetString("tks_make_avaliation_starcontrol", resourceCulture);
            }
        }
        
        public static string total_amount_cartpage {
            get {
                return ResourceManager.GetString("total_amount_cartpage", resourceCulture);
            }
        }
        
        public static string unit_val_cartpage {
            get {
                return ResourceManager.GetString("unit_val_cartpage", resourceCulture);
            }
        }
        
        public static string unitary {
            get {
                return ResourceManager.GetString("unitary", resourceCulture);
            }
        }
        
        public static string update {
            get {
                return ResourceManager.GetString("update", resourceCulture);
            }
        }
        
        public static string usa_address_contactpage {
            get {
                return ResourceManager.GetString("usa_address_contactpage", resourceCulture);
            }
        }
        
        public static string value_saving {
            get {
                return ResourceManager.GetString("value_saving", resourceCulture);
            }
        }
        
        public static string veirfyQrCodeWrong {
            get {
                return ResourceManager.GetString("veirfyQrCodeWrong", resourceCulture);
            }
        }
        
        public static string verifySecurityDay {
            get {
                return ResourceManager.GetString("verifySecurityDay", resourceCulture);
            }
        }
        
        public static string version_aboutpage {
            get {
                return ResourceManager.GetString("version_aboutpage", resourceCulture);
            }
        }

        public static string watch_now {
            get {
                return ResourceManager.GetString("watch_now", resourceCulture);
            }
        }
        
        public static string welcome_to_scannprice_aboutpage {
            get {
                return ResourceManager.GetString("welcome_to_scannprice_aboutpage", resourceCulture);
            }
        }
        
        public static string whats_date {
            get {
                return ResourceManager.GetString("whats_date", resourceCulture);
            }
        }
        
        public static string whats_gender {
            get {
                return ResourceManager.GetString("whats_gender", resourceCulture);
            }
        }
        
        public static string whats_name {
            get {
                return ResourceManager.GetString("whats_name", resourceCulture);
            }
        }
        
        public static string whats_tell {
            get {
                return ResourceManager.GetString("whats_tell", resourceCulture);
            }
        }
        
        public static string whre_you_live {
            get {
                return ResourceManager.GetString("whre_you_live", resourceCulture);
            }
        }
        
        public static string will_be_able_to {
            get {
                return ResourceManager.GetString("will_be_able_to", resourceCulture);
            }
        }
        
        public static string winner {
            get {
                return ResourceManager.GetString("winner", resourceCulture);
            }
        }
        
        public static string yes {
            get {
                return ResourceManager.GetString("yes", resourceCulture);
            }
        }
        
        public static string yield_recipedetails {
            get {
                return ResourceManager.GetString("yield_recipedetails", resourceCulture);
            }
        }
        
        public static string you_already_have {
            get {
                return ResourceManager.GetString("you_already_have", resourceCulture);
            }
        }
        
        public static string you_must_be_loged_before_search_product {
            get {
                return ResourceManager.GetString("you_must_be_loged_before_search_product", resourceCulture);
            }
        }
        
        public static string you_must_connected_to_market_wifi {
            get {
                return ResourceManager.GetString("you_must_connected_to_market_wifi", resourceCulture);
            }
        }
        
        public static string you_need_register_fone {
            get {
                return ResourceManager.GetString("you_need_register_fone", resourceCulture);
            }
        }
        
        public static string you_realready_running {
            get {
                return ResourceManager.GetString("you_realready_running", resourceCulture);
            }
        }
        
        public static string you_should_read_qrcode_first {
            get {
                return ResourceManager.GetString("you_should_read_qrcode_first", resourceCulture);
            }
        }
        
        public static string your_cpf {
            get {
                return ResourceManager.GetString("your_cpf", resourceCulture);
            }
        }
        
        public static string your_password {
            get {
                return ResourceManager.GetString("your_password", resourceCulture);
            }
        }
        
        public static string your_password_recovery {
            get {
                return ResourceManager.GetString("your_password_recovery", resourceCulture);
            }
        }
        
        public static string zero_amount_listshopping {
            get {
                return ResourceManager.GetString("zero_amount_listshopping", resourceCulture);
            }
        }
    }
}
