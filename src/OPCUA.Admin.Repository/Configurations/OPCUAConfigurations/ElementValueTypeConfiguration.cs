/*
 * Maps ElemetValueType to the DORRAZO_ELEMENTVALUETYPE table in dbo and seeds the allowed pairs of
 * element type and value type. The seeded rows are written by EF Core migrations, not at runtime.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Model.Enum;
using System;

namespace OPCUA.Admin.Repository.Configurations.OPCUAConfigurations
{
    public class ElementValueTypeConfiguration : IEntityTypeConfiguration<ElemetValueType>
    {
        public void Configure(EntityTypeBuilder<ElemetValueType> builder)
        {
            builder.ToTable("DORRAZO_ELEMENTVALUETYPE", "dbo");
            // The key is the pair of enum values, so each element type lists each value type at
            // most once.
            builder.HasKey(x => new
            {
                x.ElementType,
                x.ValueType
            });
            // Seeding needs every key value set explicitly. Element gets Value, Status and
            // Arrived, while Operation and Group get Status only. Names come from enum ToString,
            // so renaming an enum member, or adding or removing a row here, changes the seed and
            // needs a new migration.
            builder.HasData(
                new ElemetValueType()
                {
                    ElementType = ElementTypeEnum.Element,
                    ElementTypeName = ElementTypeEnum.Element.ToString(),
                    ValueType = ValueTypeEnum.Value,
                    ValueTypeName = ValueTypeEnum.Value.ToString()
                },
                new ElemetValueType()
                {
                    ElementType = ElementTypeEnum.Element,
                    ElementTypeName = ElementTypeEnum.Element.ToString(),
                    ValueType = ValueTypeEnum.Status,
                    ValueTypeName = ValueTypeEnum.Status.ToString()
                },
                new ElemetValueType()
                {
                    ElementType = ElementTypeEnum.Element,
                    ElementTypeName = ElementTypeEnum.Element.ToString(),
                    ValueType = ValueTypeEnum.Arrived,
                    ValueTypeName = ValueTypeEnum.Arrived.ToString()
                },
                new ElemetValueType()
                {
                    ElementType = ElementTypeEnum.Operation,
                    ElementTypeName = ElementTypeEnum.Operation.ToString(),
                    ValueType = ValueTypeEnum.Status,
                    ValueTypeName = ValueTypeEnum.Status.ToString()
                },
                new ElemetValueType()
                {
                    ElementType = ElementTypeEnum.Group,
                    ElementTypeName = ElementTypeEnum.Group.ToString(),
                    ValueType = ValueTypeEnum.Status,
                    ValueTypeName = ValueTypeEnum.Status.ToString()
                }
            );
        }
    }
}
