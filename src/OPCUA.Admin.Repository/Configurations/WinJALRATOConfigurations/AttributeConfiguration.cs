/*
 * Maps the WinJALRATO Attribute model onto the ATTRIB table in dbo, renaming Id and Name to
 * ATTRIBUTEID and ATTRIBUTENAME.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.WinJALRATO;
using OPCUA.Admin.Model.Interface;

namespace OPCUA.Admin.Repository.Configurations.WinJALRATOConfigurations
{
    /// <summary>
    /// The type is written with its full namespace, so the name cannot resolve to any other type
    /// called Attribute.
    /// </summary>
    public class AttributeConfiguration : IEntityTypeConfiguration<OPCUA.Admin.Model.WinJALRATO.Attribute>
    {

        public void Configure(EntityTypeBuilder<OPCUA.Admin.Model.WinJALRATO.Attribute> builder)
        {
            builder.ToTable("ATTRIB", "dbo");
            builder.Property<int>(x => x.Id)
                    .HasColumnName("ATTRIBUTEID");
            builder.Property<string>(x => x.Name)
                   .HasColumnName("ATTRIBUTENAME");

            builder.HasKey(x => new { x.Id });
            // ElementType has no column and stays outside the model.
            builder.Ignore(x => x.ElementType);


        }
    }
}
