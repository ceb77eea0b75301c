/*
 * Maps AuditRow entities to the DORRAZO_AUDITROW table with Id as primary key; the link to detail
 * rows is configured from the AuditDetail side.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using DORRAZO.Audit.Entity;

namespace OPCUA.Admin.Repository.Configurations.JalratoAudit;


public class AuditRowConfiguration : IEntityTypeConfiguration<AuditRow>
{

    public void Configure(EntityTypeBuilder<AuditRow> builder)
    {
        builder.ToTable("DORRAZO_AUDITROW");

        builder.HasKey(x => x.Id);
    }
}
