/*
 * Maps audit detail entities to the DORRAZO_AUDITDETAIL table keyed by Id, and links each detail
 * to one AuditRow that lists it in its Details collection.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using DORRAZO.Audit.Entity;

namespace OPCUA.Admin.Repository.Configurations.JalratoAudit
{
    public class AuditDetailConfiguration : IEntityTypeConfiguration<AuditDetail>
    {
        public void Configure(EntityTypeBuilder<AuditDetail> builder)
        {
            builder.ToTable("DORRAZO_AUDITDETAIL");

            builder.HasKey(x => x.Id);

            // No foreign key property or delete behavior is named, so EF Core chooses both by
            // convention.
            builder.HasOne(x => x.AuditRow)
                   .WithMany(x => x.Details);
        }
    }
}
