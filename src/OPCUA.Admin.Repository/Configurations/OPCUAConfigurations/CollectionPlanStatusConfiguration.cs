/*
 * Maps CollectionPlanStatus to the DORRAZO_COLLECTIONPLANSTAUS table, one row per collection plan,
 * with a Done column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.Entities;

namespace OPCUA.Admin.Repository.Configurations.OPCUAConfigurations
{
    public class CollectionPlanStatusConfiguration : IEntityTypeConfiguration<CollectionPlanStatus>
    {

        public void Configure(EntityTypeBuilder<CollectionPlanStatus> builder)
        {
            builder.ToTable("DORRAZO_COLLECTIONPLANSTAUS");

            // The database never generates this value, so callers must set it before saving; as
            // the sole key it allows at most one status row per plan.
            builder.Property(x => x.CollectionPlanId).ValueGeneratedNever();

            builder.Property(x => x.Done);

            builder.HasKey(x => new { x.CollectionPlanId });


        }
    }
}
