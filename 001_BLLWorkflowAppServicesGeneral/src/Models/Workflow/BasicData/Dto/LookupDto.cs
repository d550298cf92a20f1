/*
 * A code with its display name, as filled for lookup lists.
 */
namespace Models.Workflow.BasicData.Dto
{
    public class LookupDto
    {
        public int Code { get; set; }
        public string Name { get; set; }
    }
}
