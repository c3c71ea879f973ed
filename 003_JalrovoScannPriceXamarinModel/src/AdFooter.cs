/*
 * Describes a footer advertisement: campaign, start and end dates, image, link, image name and a
 * decimal value. Both dates are nullable, so an ad can have either bound unset.
 */
using System;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class AdFooter
    {
        public int IDAdvertising { get; set; }
        public int IDAdvertiser { get; set; }
        public string Campaign { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string AdvertisingImage { get; set; }
        public string AdvertiserLink { get; set; }
        public string ImageName { get; set; }
        public decimal AdvertisingValue { get; set; }
    }
}
