/*
 * Holds a band code, a tax sheet code, a name and an Arabic name.
 */
namespace DAL.Workflow.Entities
{
    public class Basis
    {
        public int BandCode { get; set; }
        public string TaxSheetCode { get; set; }
        public string Name { get; set; }
        public string Arabic_Name { get; set; }
    }
}
