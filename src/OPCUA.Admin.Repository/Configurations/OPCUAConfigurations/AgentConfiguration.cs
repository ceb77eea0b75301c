/*
 * Maps Agent entities to the DORRAZO_BMI_AGENT table in the dbo schema.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.Entities;

namespace OPCUA.Admin.Repository.Configurations.OPCUAConfigurations
{
    public class AgentConfiguration : IEntityTypeConfiguration<Agent>
    {

        public void Configure(EntityTypeBuilder<Agent> builder)
        {
            builder.ToTable("DORRAZO_BMI_AGENT", "dbo");

            // An anonymous type with one member gives a single-column key on Id, the same as
            // passing x.Id directly.
            builder.HasKey(x => new { x.Id });


        }
    }
}
