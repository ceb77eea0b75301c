/*
 * Maps NodeOpc to the DORRAZO_NODEOPC table in dbo with a key built from node and parent ids.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.Entities;

namespace OPCUA.Admin.Repository.Configurations.OPCUAConfigurations
{
    public class NodeOpcConfiguration : IEntityTypeConfiguration<NodeOpc>
    {
        public void Configure(EntityTypeBuilder<NodeOpc> builder)
        {
            builder.ToTable("DORRAZO_NODEOPC", "dbo");
            // Keying on both lets one NodeId appear once under each parent.
            builder.HasKey(x => new { x.NodeId, x.ParentId });
        }
    }
}
