/*
 * Stores a beacon rule as an auto-numbered SQLite row: the beacon ID, a distance, start and end
 * dates, a gender, an age range from initial to final, an image path and a nullable ad-shown date.
 */
using System;
using SQLite;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class BeaconRules : IModel
    {
        [AutoIncrement]
        [PrimaryKey]
        public int ID { get; set; }
        public string IDBeacon { get; set; }
        public decimal Distancia { get; set; }
        public DateTime DataInicio { get; set; }
        public DateTime DataFim { get; set; }

        public string Genero { get; set; }
        public int FaixaEtariaInicial { get; set; }
        public int FaixaEtariaFinal { get; set; }
        public DateTime? DateShowAd { get; set; }

        public string CaminhoImagem { get; set; }
    }
}
