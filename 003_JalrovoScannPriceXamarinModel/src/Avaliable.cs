/*
 * Holds one store evaluation by a user, with the date kept as a string. It has integer scores for
 * checkout, bakery and butcher service, cleanliness and store layout, plus an overall score, a
 * found-everything flag with its text, and free remarks.
 */
namespace Jalrovo.ScannPriceXamarin.Model
{
    public class Avaliable
    {
        
        public int IDEvaluation { get; set; }
        public string Date { get; set; }
        public int IDUser { get; set; }
        public int Atendimento_Caixa { get; set; }
        public int Atendimento_Padaria { get; set; }
        public int Atendimento_Acougue { get; set; }
        public int LimpezaOrganizacao { get; set; }
        public int EstruturaLoja { get; set; }
        public bool EncontrouTudoProcurava { get; set; }
        public int AvaliacaoGeral { get; set; }
        public string Observacao { get; set; }
        public string TextoEncontrouTudoProcurava { get; set; }

    }
}
