/*
 * Uses public fields, not properties, to carry an ID, a decimal points amount and a CPFCNPJ
 * string.
 */
namespace Jalrovo.ScannPriceXamarin.Model
{
    public class PointsERP
    {
        public int ID;
        public decimal Points;
        public string CPFCNPJ;
    }
}
