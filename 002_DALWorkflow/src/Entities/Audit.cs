using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Workflow.Entities
{
    /// <summary>
    /// Who made and last changed a row, and when; kept in the owner's own columns.
    /// </summary>
    [Owned]
    public class Audit
    {
        [Column("CreatedBy")]
        public int CreatedBy { get; set; }
        [Column("CreationDate")]
        public DateTime CreationDate { get; set; }
        [Column("ModifiedBy")]
        public int? ModifiedBy { get; set; }
        [Column("ModificationDate")]
        public DateTime? ModificationDate { get; set; }
    }
}
