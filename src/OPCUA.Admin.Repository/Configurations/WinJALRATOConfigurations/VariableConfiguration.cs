/*
 * Maps Variable entities onto the VARBLE table, renaming Id, Name, Calculated and SpecType to
 * their upper-case columns, and leaves ElementType unmapped.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.WinJALRATO;
using OPCUA.Admin.Model.Interface;

namespace OPCUA.Admin.Repository.Configurations.WinJALRATOConfigurations
{
    public class VariableConfiguration : IEntityTypeConfiguration<Variable>
    {
        public void Configure(EntityTypeBuilder<Variable> builder)
        {

            builder.ToTable("VARBLE");
            builder.Property<int>(x => x.Id)
                    .HasColumnName("VARIABLEID");
            builder.Property<string>(x => x.Name)
                   .HasColumnName("VARIABLENAME");

            // CALCULATED is read as a string.
            builder.Property<string>(x => x.Calculated)
                  .HasColumnName("CALCULATED");

            // SPECTYPE is read as a short, so the column must fit a 16-bit integer.
            builder.Property<short>(x => x.SpecType)
                  .HasColumnName("SPECTYPE");

            builder.HasKey(x => new { x.Id });
            builder.Ignore(x => x.ElementType);
        }
    }
}
