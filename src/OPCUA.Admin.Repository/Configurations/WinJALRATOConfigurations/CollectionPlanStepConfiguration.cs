/*
 * Maps collection plan steps onto the PROCSTEP table in dbo, renaming each property to its
 * upper-case column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.WinJALRATO;


namespace OPCUA.Admin.Repository.Configurations.WinJALRATOConfigurations
{
    public class CollectionPlanStepConfiguration : IEntityTypeConfiguration<CollectionPlanStep>
    {
        public void Configure(EntityTypeBuilder<CollectionPlanStep> builder)
        {
            builder.ToTable("PROCSTEP", "dbo");

            // No HasKey call is made here; EF Core's convention picks the property named Id,
            // stored in PROCEDURESTEPID, as the key.
            builder.Property<int>(x => x.Id)
            .HasColumnName("PROCEDURESTEPID");

            // Holds the same PROCEDUREID value that keys the PROC_ table, but no relationship is
            // declared, so EF Core does not join or cascade on it.
            builder.Property<int>(x => x.CollectionPlanId)
                .HasColumnName("PROCEDUREID");

            builder.Property<int>(x => x.StepNumber)
               .HasColumnName("STEPNUMBER");

            // CHARTYPE is read as a string and CHARID as an int.
            builder.Property<string>(x => x.CharType)
               .HasColumnName("CHARTYPE");

            builder.Property<int>(x => x.CharId)
               .HasColumnName("CHARID");

        }
    }
}
