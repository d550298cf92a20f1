/*
 * Maps NewHireOnboardingChecklistFile to dbo.WF_NewHireOnboardingChecklistFile. It requires a file
 * name capped by the shared _200_ length and links each file to its checklist row, which lists its
 * files in NewHireOnboardingChecklistFileNavigation.
 */
using DAL.Workflow.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using SharedKernel.Workflow;

namespace DAL.Workflow.DbConfiguration
{
    internal class NewHireOnboardingChecklistFileConfig : IEntityTypeConfiguration<NewHireOnboardingChecklistFile>
    {
        public void Configure(EntityTypeBuilder<NewHireOnboardingChecklistFile> builder)
        {
            builder.ToTable("WF_NewHireOnboardingChecklistFile", "dbo");

            builder.HasKey(e => e.NewHireOnboardingChecklistFileCode);

            //require
            builder.Property(e => e.FileName).IsRequired().HasMaxLength(PropertiesLengthFields._200_);

            // ClientSetNull keeps deletes from cascading in the database. The foreign key's
            // nullability is not set here, so it follows the property type.
            builder.HasOne(d => d.NewHireOnboardingChecklistNavigation)
                .WithMany(p => p.NewHireOnboardingChecklistFileNavigation)
                .HasForeignKey(d => d.NewHireOnboardingChecklistCode)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_WF_NewHireOnboardingChecklistFile_WF_NewHireOnboardingChecklist");
        }
    }
}
