/*
 * Holds the points redemption settings: a points count, the redemption reference and value, popup
 * and carousel images, a text line, an item color, an enabled flag and the last update date.
 */
using System;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class ParametersRecuePoints
    {
        public int IDPontosParametrosResgate { get; set; }
        public DateTime DataUltimaAtualizacao { get; set; }
        public int PontosAcumulados { get; set; }
        public string ResgateRef { get; set; }
        public decimal ResgateValor { get; set; }
        public string ImagemPopup { get; set; }
        public string ImagemCarrossel { get; set; }
        public string DischargeLine { get; set; }
        public string ColorItem { get; set; }
        public bool IsEnabled { get; set; }

    }
}
