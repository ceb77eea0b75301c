/*
 * Maps collection plan folders onto the PROCFLDR table in dbo, renaming Id, Name and ParentId to
 * the FOLDERID, FOLDERNAME and PARENTID columns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.WinJALRATO;

namespace OPCUA.Admin.Repository.Configurations.WinJALRATOConfigurations
{
    public class CollectionPlanFolderConfiguration : IEntityTypeConfiguration<CollectionPlanFolder>
    {
        public void Configure(EntityTypeBuilder<CollectionPlanFolder> builder)
        {
            builder.ToTable("PROCFLDR", "dbo");
            builder.Property<int>(x => x.Id)
               .HasColumnName("FOLDERID");

            builder.Property<string>(x => x.Name)
                 .HasColumnName("FOLDERNAME");

            builder.HasKey(x => new { x.Id });

            builder.Property<int>(x => x.ParentId).HasColumnName("PARENTID");
            // Childrens has no column, so a query returns folders without their children filled in
            // by EF Core.
            builder.Ignore(x => x.Childrens);
        }
    }
}
