/*
 * Carries one record of a customer's points movements: when it happened, its entry-or-exit marker,
 * the action, the points moved and the resulting balance. Redemption fields are nullable, so a
 * record can lack them, and three ready-made text lines serve display.
 */
using System;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class AccumulatedPoints
    {
        public int IDPontosAcumulados { get; set; }
        public int IDCliente { get; set; }
        public DateTime DataEouS { get; set; }
        public string EntradaSaida { get; set; }
        public string Acao { get; set; }
        public int QtdPontos { get; set; }
        public int Saldo { get; set; }
        public DateTime? DataResgate { get; set; }
        public int? NumCaixa { get; set; }
        public int? IDSupervisor { get; set; }
        public string ResgateRef { get; set; }
        public decimal? ResgateValor { get; set; }
        public int? IDLoja { get; set; }
        public string LineInformation { get; set; }
        public string LineInformationSaldo { get; set; }
        public string LineInformationResgate { get; set; }
    }
}
