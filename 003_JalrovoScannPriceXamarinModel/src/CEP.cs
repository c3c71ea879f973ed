/*
 * Holds an address lookup result with lower-case property names: state, locality, district,
 * street, complement and number.
 */
namespace Jalrovo.ScannPriceXamarin.Model
 {
    public class CEP
    {
        public string uf { get; set; }
        public string localidade { get; set; }
        public string bairro { get; set; }
        public string logradouro { get; set; }
        public string complemento { get; set; }
        public string numero { get; set; }
    }
}
