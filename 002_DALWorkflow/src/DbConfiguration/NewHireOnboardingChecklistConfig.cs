/*
 * Maps NewHireOnboardingChecklist to dbo.WF_NewHireOnboardingChecklist. Each row ties to a new
 * hire request, a checklist type, a section, a manager and a security user. Those five foreign
 * keys are required, two flags default to false, and notes are unbounded text. Each principal
 * exposes its rows through a collection named NewHireOnboardingChecklistNavigation, and every
 * constraint gets a fixed name.
 */
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.RecruitRequests;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DAL.Workflow.DbConfiguration
{
    internal class NewHireOnboardingChecklistConfig : IEntityTypeConfiguration<NewHireOnboardingChecklist>
    {
        public void Configure(EntityTypeBuilder<NewHireOnboardingChecklist> builder)
        {
            builder.ToTable("WF_NewHireOnboardingChecklist", "dbo");

            builder.HasKey(e => e.NewHireOnboardingChecklistCode);

            //Mandatory
            //require
            builder.Property(e => e.OnboardingChecklistTypeCode).IsRequired();
            // Marking the foreign key columns required makes the corresponding relationships
            // required as well.
            builder.Property(e => e.NewHireRequestCode).IsRequired();
            builder.Property(e => e.SectionCode).IsRequired();
            builder.Property(e => e.ManagerCode).IsRequired();

            builder.Property(e => e.SecurityUserCode).IsRequired();

            //default value
            builder.Property(e => e.BeforeNewHire).IsRequired().HasDefaultValue(false);
            // Both flags get a database default of false. Because false is also the CLR default,
            // EF Core leaves such a column out of the INSERT, which stores the same value.
            builder.Property(e => e.Status).IsRequired().HasDefaultValue(false);
            //notReuire
            builder.Property(e => e.Notes).IsRequired(false).HasColumnType("nvarchar(max)");

            // Every relationship here uses ClientSetNull, so the database does not cascade
            // deletes. The HasConstraintName calls fix the constraint names instead of letting EF
            // Core generate them.
            builder.HasOne(d => d.NewHireRequestNavigation)
                .WithMany(p => p.NewHireOnboardingChecklistNavigation)
                .HasForeignKey(d => d.NewHireRequestCode)
                .OnDelete(DeleteBehavior.ClientSetNull)
                    .HasConstraintName("FK_WF_NewHireOnboardingChecklist_WF_NewHireRequest");

            builder.HasOne(d => d.OnboardingChecklistTypeNavigation)
                 .WithMany(p => p.NewHireOnboardingChecklistNavigation)
                 .HasForeignKey(d => d.OnboardingChecklistTypeCode)
                 .OnDelete(DeleteBehavior.ClientSetNull)
                 .HasConstraintName("FK_WF_NewHireOnboardingChecklist_WF_OnboardingChecklistType");

            builder.HasOne(d => d.SectionNavigation)
                .WithMany(p => p.NewHireOnboardingChecklistNavigation)
                .HasForeignKey(d => d.SectionCode)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_WF_NewHireOnboardingChecklist_Section");

            builder.HasOne(d => d.ManagerNavigation)
                .WithMany(p => p.NewHireOnboardingChecklistNavigation)
                .HasForeignKey(d => d.ManagerCode)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_WF_NewHireOnboardingChecklist_Employee");

            // SecurityUserCode is required like the other keys, so a row cannot be saved without a
            // security user.
            builder.HasOne(d => d.SecurityUserNavigation)
                .WithMany(p => p.NewHireOnboardingChecklistNavigation)
                .HasForeignKey(d => d.SecurityUserCode)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_WF_NewHireOnboardingChecklist_SecurityUser");
        }
    }
}
