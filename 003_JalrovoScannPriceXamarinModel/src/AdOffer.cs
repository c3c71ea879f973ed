/*
 * Describes an offer advertisement shaped like the footer ad, except that the start date is
 * required and only the end date may be null.
 */
using System;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class AdOffer
    {
        public int IDAdvertising { get; set; }
        public int IDAdvertiser { get; set; }
        public string Campaign { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string ImageCampaign { get; set; }
        public string Advertiserlink { get; set; }
        public string NamePicture { get; set; }
        public decimal AdvertisingValue { get; set; }
    }
}
