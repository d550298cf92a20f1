/*
 * Maps HelpdeskRequest to WF_HelpdeskRequests as a one-to-one extension of a master request that
 * shares its key. It also sets which columns are required, their lengths and their defaults.
 */
using DAL.Workflow.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using SharedKernel.Workflow;

namespace DAL.Workflow.DbConfiguration
{
    public class HelpdeskRequestConfig : IEntityTypeConfiguration<HelpdeskRequest>
    {
        public void Configure(EntityTypeBuilder<HelpdeskRequest> builder)
        {
            builder.HasKey(e => e.MasterRequestCode);

            builder.ToTable("WF_HelpdeskRequests");

            #region Required
            builder.Property(e => e.Title).IsRequired().HasMaxLength(PropertiesLengthFields._200_);

            // If AppModuleCode still holds its CLR default at insert, EF Core omits the column and
            // the database default of 1 is stored instead.
            builder.Property(e => e.AppModuleCode).IsRequired().HasDefaultValue(1);

            builder.Property(e => e.HelpdeskTypeCode).IsRequired();

            builder.Property(e => e.HelpdeskStatusCode).IsRequired();

            #endregion Required

            #region Notequired
            builder.Property(e => e.AzureDevOpsWorkItemId).IsRequired(false);

            builder.Property(e => e.AzureDevOpsUrl).IsRequired(false).HasMaxLength(PropertiesLengthFields._500_);

            builder.Property(e => e.CustomerComment).IsRequired(false).HasMaxLength(PropertiesLengthFields._500_);

            builder.Property(e => e.SyncedAt).IsRequired(false).HasColumnType("datetime");
            #endregion Notequired

            // MasterRequestCode is both the primary key and the foreign key, so each master
            // request has at most one helpdesk request. Restrict stops a master request from being
            // deleted while one still exists.
            builder.HasOne(d => d.MasterRequestCodeNavigation)
                .WithOne(p => p.HelpdeskRequestNavigation)
                 .HasForeignKey<HelpdeskRequest>(d => d.MasterRequestCode)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }
}
