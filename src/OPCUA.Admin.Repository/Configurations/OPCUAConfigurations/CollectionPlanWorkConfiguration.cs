/*
 * Maps CollectionPlanWork to DORRAZO_COLLECTIONPLANWORK in dbo: one row per plan and agent pair,
 * tied to its Agent, with one property kept out of the table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Model.Enum;

namespace OPCUA.Admin.Repository.Configurations.OPCUAConfigurations
{
    public class CollectionPlanWorkConfiguration : IEntityTypeConfiguration<CollectionPlanWork>
    {

        public void Configure(EntityTypeBuilder<CollectionPlanWork> builder)
        {
            builder.ToTable("DORRAZO_COLLECTIONPLANWORK", "dbo");

            // Composite key, so plan 5 assigned to agents 1 and 2 gives two rows, and the same
            // pair cannot be stored twice.
            builder.HasKey(x => new { x.CollectionPlanId, x.AgentId });
            builder.Property(x => x.Reset);
            builder.Property(x => x.Error);
            builder.Property(x => x.FullPath);
            builder.Property(x => x.LastSample);

            builder.Property(x => x.Status).HasColumnName("Status");
            // Deleting an Agent also deletes all of its work rows.
            builder.HasOne(x => x.Agent)
                .WithMany(x => x.CollectionPlansWork)
                .OnDelete(DeleteBehavior.Cascade);


            // Not mapped, so EF Core neither loads nor saves this property.
            builder.Ignore(x => x.CollectionPlanName);



        }
    }
}
