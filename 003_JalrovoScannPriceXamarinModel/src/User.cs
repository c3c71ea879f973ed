/*
 * Stores a user profile as an auto-numbered SQLite row with its own ID apart from IDClient. It
 * holds contact details, sex and birth date, and a Facebook identity. It also has an access token
 * with its expiry, notification settings, a password field, and CPF. The postal address is split
 * into CEP, state, city, neighborhood, number and street.
 */
using SQLite;
using System;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class User : IModel
    {
        [AutoIncrement]
        [PrimaryKey]
        public int ID { get; set; }
        public int IDClient { get; set; }
        public string Name { get; set; }
        public string CellPhone { get; set; }
        public string Sex { get; set; }
        public DateTime BirthDate { get; set; }
        public string Email { get; set; }
        public string FacebookProfile { get; set; }
        public long FacebookID { get; set; }
        public DateTime BirthRegister { get; set; }
        public string AccessToken { get; set; }
        /// <summary>
        /// A non-nullable DateTime: an unset expiry holds DateTime.MinValue.
        /// </summary>
        public DateTime ExpiryTokenDate { get; set; }
        public string NotificationToken { get; set; }
        public bool IsAndroid { get; set; }
        public bool AcceptsToReceiveNotifications { get; set; }
        public bool ConfirmNotificationSent { get; set; }
        public string Senha { get; set; }
        public string CPF { get; set; }
        public string CEP { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Neighborhood { get; set; }
        public string Number { get; set; }
        public string Street { get; set; }
    }
}
