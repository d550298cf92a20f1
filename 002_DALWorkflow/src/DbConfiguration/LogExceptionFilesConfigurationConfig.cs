/*
 * Maps LogExceptionFile to LogExceptionFiles. It sets text lengths, an unbounded error message and
 * a sync status that defaults to zero. It also maps creation and resolution dates, plus named
 * foreign keys to a request type and a system menu.
 */
using DAL.Workflow.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using SharedKernel.Global;
using SharedKernel.Workflow;

namespace DAL.Workflow.DbConfiguration
{
    public class LogExceptionFilesConfigurationConfig : IEntityTypeConfiguration<LogExceptionFile>
    {
        public void Configure(EntityTypeBuilder<LogExceptionFile> builder)
        {
            builder.ToTable("LogExceptionFiles");

            builder.HasKey(e => e.LogExceptionFilesCode);

            builder.Property(x => x.FileName).HasMaxLength(PropertiesLengthFields._150_).IsRequired();

            // Title has no IsRequired call, so whether the column allows null follows the
            // property's declared type.
            builder.Property(x => x.Title).HasMaxLength(PropertiesLengthFields._150_);
            builder.Property(x => x.DestinationFile).HasMaxLength(250).IsRequired();
            builder.Property(x => x.SourceFile).HasMaxLength(250).IsRequired();

            builder.Property(x => x.ErrorMessage).HasColumnType("nvarchar(max)");

            // The cast makes the default value a byte rather than an int literal.
            builder.Property(x => x.SyncStatus).HasDefaultValue((byte)0);

            builder.Property(x => x.CreationDate).HasColumnType(PropertiesDataTypeSQL.DataTypeDateTime).IsRequired().HasColumnName("CreationDate");
            // ResolvedDate may be null, while CreationDate above must always be set.
            builder.Property(x => x.ResolvedDate).HasColumnType(PropertiesDataTypeSQL.DataTypeDateTime).IsRequired(false).HasColumnName("ResolvedDate");

            // With ClientSetNull the database constraint does not cascade. EF Core only clears
            // RequestTypeCode on tracked entries when their request type is deleted; the same
            // holds for SystemMenuCode below.
            builder.HasOne(d => d.RequestTypeCodeNavigation)
                .WithMany(p => p.LogExceptionFiles)
                .HasForeignKey(d => d.RequestTypeCode)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_LogExceptionFiles_WF_RequestType");

            builder.HasOne(d => d.SystemMenuCodeNavigation)
               .WithMany(p => p.LogExceptionFiles)
                .HasForeignKey(d => d.SystemMenuCode)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_LogExceptionFiles_SystemMenu");
        }
    }
}
