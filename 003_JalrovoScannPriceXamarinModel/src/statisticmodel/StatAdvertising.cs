/*
 * Records one advertising statistic: the user, date, hour and ad name, with date and hour kept as
 * separate DateTime values.
 */
using System;

namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    public class StatAdvertising
    {
        public int IDUser { get; set; }
        public DateTime Date { get; set; }
        public DateTime Hour { get; set; }
        public string NameAdvertising { get; set; }
    }
}
