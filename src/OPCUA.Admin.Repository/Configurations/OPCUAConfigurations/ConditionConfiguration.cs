/*
 * Maps the Condition entity to the DORRAZO_CONDITION table in the dbo schema for Entity Framework
 * Core.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.Entities;

namespace OPCUA.Admin.Repository.Configurations.OPCUAConfigurations
{
    public class ConditionConfiguration : IEntityTypeConfiguration<Condition>
    {
        public void Configure(EntityTypeBuilder<Condition> builder)
        {
            builder.ToTable("DORRAZO_CONDITION", "dbo");
            // The single Id property is the primary key.
            builder.HasKey(x => x.Id);
        }
    }
}
