using System;

namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    /// <summary>
    /// Who did what and when, sent with every statistic: the client (0 when none), the age and
    /// the sex of the stored user.
    /// </summary>
    public abstract class StatUser
    {
        public int IDUser { get; set; }
        public DateTime Date { get; set; }
        public DateTime Hour { get; set; }
        public int AgeUser { get; set; }
        public string Gender { get; set; }
    }
}
