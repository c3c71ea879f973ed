/*
 * Holds a promotion raffle: dates, status, a daily coupon limit, image, winner details, the drawn
 * coupon and the user's coupon count. Several string properties ignore their stored value and
 * build display text on every read from other members.
 */
using System;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class PromotionRaffle
    {
        public int IDPromocao { get; set; }
        public DateTime DataCadastro { get; set; }
        public string Descricao { get; set; }
        public string QRCode { get; set; }
        public DateTime DataInicio { get; set; }
        public DateTime DataFim { get; set; }
        public string Status { get; set; }
        public int MaxCuponsDia { get; set; }

        public string Imagem { get; set; }
        public string FotoVencedor { get; set; }
        public string NomeVencedor { get; set; }
        public int CupomSorteado { get; set; }
        public DateTime DataSorteio { get; set; }

        public int CountCoupomsUser { get; set; }

        private string titulo;
        public string Titulo
        {
            // The getter prefixes the stored title, so reading back what was set gives a different
            // string; a null title yields just the prefix and a space.
            get { return "Promoção " + titulo; }
            set { titulo = value; }
        }

        private string coupons;
        public string Coupons
        {
            // Built from CountCoupomsUser on each read; for example, 3 gives Você tem 3 cupons.
            // Assigning Coupons does not change what is read.
            get { return "Você tem " + this.CountCoupomsUser + " cupons"; }
            set { coupons = value; }
        }
        private string dayRaffle;
        public string DayRaffle
        {
            // In the custom format dd/MM/yyyy, the slashes follow the current culture's date
            // separator. An unset DataSorteio prints as 01/01/0001.
            get { return "Sorteado dia " + this.DataSorteio.ToString("dd/MM/yyyy"); }
            set { dayRaffle = value; }
        }

        public string DayRaffleIn
        {
            get { return "Sorteio dia " + this.DataSorteio.ToString("dd/MM/yyyy"); }
            set { dayRaffle = value; }
        }

        public bool IsRaffled { get; set; }
        public bool IsActive { get; set; }

        public string Cupom { get; set; }

        public string CupomDescription
        {
            // Built on each read from Cupom; a null Cupom leaves only the prefix.
            get { return "CUPOM N° " + this.Cupom; }
            set { dayRaffle = value; }
        }

        public string CupomDescriptionWinner
        {
            get { return "CUPOM N° " + this.CupomSorteado; }
            set { dayRaffle = value; }
        }
    }
}
