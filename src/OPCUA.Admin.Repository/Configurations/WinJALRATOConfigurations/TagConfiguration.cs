/*
 * Maps Tag entities onto the OPTTAG table, renaming Id and Name to TAGID and TAGNAME, and leaves
 * ElementType unmapped.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.WinJALRATO;
using OPCUA.Admin.Model.Interface;

namespace OPCUA.Admin.Repository.Configurations.WinJALRATOConfigurations
{
    public class TagConfiguration : IEntityTypeConfiguration<Tag>
    {
        public void Configure(EntityTypeBuilder<Tag> builder)
        {
            
            // No schema is passed, so the model's default schema applies, unlike the dbo-qualified
            // mappings.
            builder.ToTable("OPTTAG");
            builder.Property<int>(x => x.Id)
                    .HasColumnName("TAGID");
            builder.Property<string>(x => x.Name)
                   .HasColumnName("TAGNAME");


            builder.HasKey(x => new { x.Id});
            builder.Ignore(x => x.ElementType);
        }
    }
}
