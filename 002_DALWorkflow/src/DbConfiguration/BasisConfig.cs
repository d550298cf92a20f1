/*
 * Maps the Basis entity to the "Basis" table for EF Core. Rows are keyed by BandCode, and the tax
 * sheet code and both name columns get length limits.
 */
using DAL.Workflow.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using SharedKernel.Workflow;
using System.ComponentModel.DataAnnotations;

namespace DAL.Workflow.DbConfiguration
{

    public class BasisConfig : IEntityTypeConfiguration<Basis>
    {
        public void Configure(EntityTypeBuilder<Basis> builder)
        {
            builder.HasKey(e => e.BandCode);

            builder.ToTable("Basis");

            // TaxSheetCode becomes a nullable column of at most 50 characters.
            builder.Property(e => e.TaxSheetCode)
                    .IsRequired(false)
                    .HasMaxLength(50);

            builder.Property(e => e.Arabic_Name).HasMaxLength(PropertiesLengthFields.Arabic_NameMaxLength);

            builder.Property(e => e.Name).HasMaxLength(PropertiesLengthFields.NameMaxLength);

        }
    }
}
