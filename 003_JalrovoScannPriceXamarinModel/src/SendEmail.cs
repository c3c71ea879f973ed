/*
 * Carries an email address, message body and subject, with lower-case property names.
 */
namespace Jalrovo.ScannPriceXamarin.Model
{
    public class SendEmail
    {
        public string email { get; set; }
        public string message { get; set; }
        public string subject { get; set; }
    }
}
