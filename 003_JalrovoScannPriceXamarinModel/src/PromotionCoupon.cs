/*
 * Holds one coupon number a client received for a promotion, with the coupon date.
 */
using System;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class PromotionCoupon
    {
        public int IDPromocaoCupom { get; set; }
        public int IDPromocao { get; set; }
        public DateTime DataCupom { get; set; }
        public int IDCliente { get; set; }
        public int Cupom { get; set; }
    }
}
