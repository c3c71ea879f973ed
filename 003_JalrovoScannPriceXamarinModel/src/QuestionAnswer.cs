/*
 * Records one answer, stored as a string, for the survey given by IDPesquisa.
 */
namespace Jalrovo.ScannPriceXamarin.Model

{
    public class QuestionAnswer
    {
        public int IDPesquisasRespostas { get; set; }
        public int IDPesquisa { get; set; }
        public string RespostaAouB { get; set; }
    }
}
