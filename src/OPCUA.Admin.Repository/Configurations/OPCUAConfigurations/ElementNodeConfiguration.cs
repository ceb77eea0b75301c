/*
 * Maps ElementNode to the DORRAZO_ELEMENTNODE table in dbo, keyed on element, element type, value
 * type and collection plan together.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.Entities;
using System;

namespace OPCUA.Admin.Repository.Configurations.OPCUAConfigurations
{
    public class ElementNodeConfiguration : IEntityTypeConfiguration<ElementNode>
    {
        public void Configure(EntityTypeBuilder<ElementNode> builder)
        {
            builder.ToTable("DORRAZO_ELEMENTNODE", "dbo");
            // Only the four-part combination must be unique, so one element id can have several
            // rows across types and plans.
            builder.HasKey(x => new { Id = x.ElementId, x.ElementType, x.ValueType, x.CollectionPlanId });
        }
    }
}
