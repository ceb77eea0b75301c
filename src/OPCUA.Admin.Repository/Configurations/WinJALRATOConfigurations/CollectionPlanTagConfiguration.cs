/*
 * Maps collection plan tag links onto the PROCTAG table in dbo, renaming each property to its
 * column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.WinJALRATO;


namespace OPCUA.Admin.Repository.Configurations.WinJALRATOConfigurations
{
    public class CollectionPlanTagConfiguration : IEntityTypeConfiguration<CollectionPlanTag>
    {
        public void Configure(EntityTypeBuilder<CollectionPlanTag> builder)
        {
            builder.ToTable("PROCTAG", "dbo");


            builder.Property<int>(x => x.Id)
            .HasColumnName("PROCEDURETAGID");

            // PROCEDUREID and TAGID hold the key values used by the PROC_ and OPTTAG mappings, yet
            // neither is declared as a relationship, so no navigation or cascade exists.
            builder.Property<int>(x => x.CollectionPlanId)
                .HasColumnName("PROCEDUREID");

            builder.Property<int>(x => x.TagId)
               .HasColumnName("TAGID");

            // TAGINDEX is an int column.
            builder.Property<int>(x => x.TagIndex)
               .HasColumnName("TAGINDEX");
          
            builder.HasKey(x => new { x.Id });

        }
    }
}
