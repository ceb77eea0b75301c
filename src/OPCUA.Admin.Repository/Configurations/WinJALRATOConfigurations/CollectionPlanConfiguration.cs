/*
 * Maps collection plans onto the PROC_ table in dbo, renaming Id, Name and ParentId to the
 * PROCEDUREID, PROCEDURENAME and PARENTID columns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.WinJALRATO;

namespace OPCUA.Admin.Repository.Configurations.WinJALRATOConfigurations
{
    public class CollectionPlanConfiguration : IEntityTypeConfiguration<CollectionPlan>
    {

        public void Configure(EntityTypeBuilder<CollectionPlan> builder)
        {


            builder.ToTable("PROC_", "dbo");


            builder.Property<int>(x => x.Id)
               .HasColumnName("PROCEDUREID");

            builder.Property<string>(x => x.Name)
                 .HasColumnName("PROCEDURENAME");



            builder.HasKey(x => new { x.Id });


            builder.Property<int>(x => x.ParentId).HasColumnName("PARENTID");
            // Childrens and IsDone have no columns, so EF Core leaves them at whatever value the
            // object holds after construction.
            builder.Ignore(x => x.Childrens);

            builder.Ignore(x => x.IsDone);
        }
    }
}
