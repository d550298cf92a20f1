/*
 * Entity for an application module, keyed by AppModuleCode, with English and Arabic names.
 */
using System.ComponentModel.DataAnnotations;

namespace SharedKernel.Global.Entities
{
    public class AppModule
    {
        [Key]
        public int AppModuleCode { get; set; }
        public string Name { get; set; }
        public string Arabic_Name { get; set; }
    }
}
