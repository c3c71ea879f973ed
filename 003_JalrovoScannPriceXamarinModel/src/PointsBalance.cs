/*
 * Holds a client's points balance, plus two nullable fields about the last redemption popup.
 */
namespace Jalrovo.ScannPriceXamarin.Model
{
    public class PointsBalance
    {
        public int IDPontosSaldos { get; set; }
        public int IDCliente { get; set; }
        public int Saldo { get; set; }
        public int? UltimaMetaResgatePopUp { get; set; }
        public bool? StatusUltimaMetaResgatePopUp { get; set; }
    }
}
