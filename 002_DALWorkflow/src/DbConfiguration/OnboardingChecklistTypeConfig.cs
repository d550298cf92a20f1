/*
 * Maps OnboardingChecklistType to dbo.WF_OnboardingChecklistType. It sets required names, Closed
 * and BeforeNewHire flags defaulting to false, and code-list strings. An owned Audit value is
 * stored in the same table.
 */
using DAL.Workflow.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using SharedKernel.Global;
using SharedKernel.Workflow;

namespace DAL.Workflow.DbConfiguration
{
    internal class OnboardingChecklistTypeConfig : IEntityTypeConfiguration<OnboardingChecklistType>
    {
        public void Configure(EntityTypeBuilder<OnboardingChecklistType> builder)
        {
            builder.ToTable("WF_OnboardingChecklistType", "dbo");

            builder.HasKey(e => e.OnboardingChecklistTypeCode);

            //require
            builder.Property(c => c.Name).IsRequired().HasMaxLength(PropertiesLengthFields._150_);
            builder.Property(c => c.Arabic_Name).IsRequired().HasMaxLength(PropertiesLengthFields._150_);

            //default Value
            builder.Property(e => e.Closed).IsRequired().HasDefaultValue(false);
            builder.Property(e => e.BeforeNewHire).IsRequired().HasDefaultValue(false);

            //notrequire
            builder.Property(e => e.LevelCodes).IsRequired(false).HasMaxLength(PropertiesLengthFields._200_);
            // SectionCodes is required, while LevelCodes and PositionCodes may be null. All three
            // are strings capped by the shared _200_ length.
            builder.Property(e => e.SectionCodes).IsRequired().HasMaxLength(PropertiesLengthFields._200_);
            builder.Property(e => e.PositionCodes).IsRequired(false).HasMaxLength(PropertiesLengthFields._200_);

            #region Audit
            // Audit is owned, so its properties become columns of this table rather than a
            // separate one. Marking the navigation required means every row must carry audit
            // values.
            builder.OwnsOne(b => b.Audit);
            builder.Navigation(e => e.Audit).IsRequired();

            // Each later OwnsOne call returns the builder for the same owned type, so these calls
            // add to one configuration. HasColumnName replaces the Audit_ prefix EF Core would
            // otherwise put on owned columns.
            builder.OwnsOne(b => b.Audit)
            .Property(b => b.CreatedBy)
                .IsRequired()
                .HasColumnName("CreatedBy");

            builder.OwnsOne(b => b.Audit)
                .Property(b => b.ModifiedBy)
                .IsRequired(false)
                .HasColumnName("ModifiedBy");

            builder.OwnsOne(b => b.Audit)
                .Property(b => b.CreationDate)
                .IsRequired()
                .HasColumnName("CreationDate")
                .HasColumnType(PropertiesDataTypeSQL.DataTypeDateTime);

            builder.OwnsOne(b => b.Audit)
                .Property(b => b.ModificationDate)
                .IsRequired(false)
                .HasColumnName("ModificationDate")
                .HasColumnType(PropertiesDataTypeSQL.DataTypeDateTime);
            #endregion Audit
        }
    }
}
