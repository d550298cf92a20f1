/*
 * Maps DisclaimerSignatureCondition to dbo.DisclaimerSignatureCondition. Each row links to a user
 * type, a disclaimer condition and a disclaimer request signature, and each of those exposes its
 * conditions as a DisclaimerSignatureConditions collection.
 */
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.AdministrativeRequests;
using DAL.Workflow.Entities.BasicData;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DAL.Workflow.DbConfiguration
{
    public class DisclaimerSignatureConditionConfig : IEntityTypeConfiguration<DisclaimerSignatureCondition>
    {
        public void Configure(EntityTypeBuilder<DisclaimerSignatureCondition> entity)
        {
            entity.ToTable("DisclaimerSignatureCondition", "dbo");

            entity.HasKey(e => e.DisclaimerSignatureConditionCode);

            // All three relationships use NoAction, so the database neither cascades a delete nor
            // nulls these foreign keys when the referenced principal row is removed.
            entity.HasOne(d => d.UserType)
                .WithMany(p => p.DisclaimerSignatureConditions)
                .HasForeignKey(d => d.UserTypeCode)
                .OnDelete(DeleteBehavior.NoAction);

            entity.HasOne(d => d.DisclaimerCondition)
                .WithMany(p => p.DisclaimerSignatureConditions)
                .HasForeignKey(d => d.DisclaimerConditionCode)
                .OnDelete(DeleteBehavior.NoAction);

            entity.HasOne(d => d.DisclaimerRequestSignature)
                .WithMany(p => p.DisclaimerSignatureConditions)
                .HasForeignKey(d => d.DisclaimerRequestSignatureCode)
                .OnDelete(DeleteBehavior.NoAction);
        }
    }
}
