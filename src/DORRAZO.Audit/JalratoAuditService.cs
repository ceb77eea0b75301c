/*
 * Turns an entity's before and after snapshots into an audit row by reflecting over its public
 * properties. GetChanges picks create, delete or update from which snapshot is null and hands off
 * to a builder. Each builder collects AuditableKey values into PrimaryKey and writes details for
 * the remaining non-ignored properties. Updates keep only changed properties and return null when
 * nothing changed.
 */
using DORRAZO.Audit.CustomAttribute;
using DORRAZO.Audit.Entity;
using DORRAZO.Audit.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DORRAZO.Audit
{
    public class JalratoAuditService : IJalratoAuditService
    {
        /// <summary>
        /// Stamps local time; TableName, PrimaryKey and Details stay unset, so Details is null on
        /// login rows.
        /// </summary>
        public AuditRow GetLogginAudit(string userName)
        {
            return new AuditRow
            {
                DateTime = DateTime.Now,
                Action = ActionEnum.Loggin,
                UserName = userName,
            };
        }

        /// <summary>
        /// Only old null means create, only new null means delete, both present means update, and
        /// both null throws.
        /// </summary>
        public AuditRow? GetChanges(object oldEntity, object newEntity, string userName)
        {
            if (oldEntity is null && newEntity is null)
            {
                throw new Exception("AuditException: entities null");
            }

            if(oldEntity is null)
            {
                return GetCreated(newEntity!, userName);
            }

            if (newEntity is null)
            {
                return GetDeleted(oldEntity, userName);
            }

            // Types must match exactly, so a derived instance against its base type throws, since
            // one type's properties are read from both entities.
            if (oldEntity.GetType() != newEntity.GetType())
            {
                throw new Exception("AuditException: entities not be same type");
            }

            return GetUpdated(oldEntity, newEntity, userName);

        }

        /// <summary>
        /// Records each non-key, non-ignored property with a null OldValue and the current value's
        /// text as NewValue.
        /// </summary>
        private AuditRow GetCreated(object entity, string userName)
        {
            var entityType = entity.GetType();
            var properties = entityType.GetProperties();

            AuditRow auditRow = new ()
            {
                DateTime = DateTime.Now,
                Action = ActionEnum.Create,
                TableName = entityType.Name,
                UserName = userName,

                Details = []
            };

            List<string> keys = [];

            foreach (var property in properties)
            {
                // The key check comes first, so a property marked both key and ignore counts as a
                // key; key properties never reach Details.
                if (property.CustomAttributes.Any(x => x.AttributeType == typeof(AuditableKey)))
                {
                    keys.Add($"{property.Name}: {property.GetValue(entity)}");
                    continue;
                }

                var isIgnored = property.CustomAttributes.Any(x => x.AttributeType == typeof(AuditableIgnore));

                if (isIgnored) continue;

                auditRow.Details.Add(new()
                {
                    PropertyName = property.Name,
                    OldValue = null,
                    NewValue = property.GetValue(entity)?.ToString()
                });
            }

            // Keys join in GetProperties order, e.g. Id = 3 and Code = "A" give "Id: 3 - Code: A";
            // with no keys this is an empty string.
            auditRow.PrimaryKey = string.Join(" - ", keys);

            return auditRow;
        }

        /// <summary>
        /// Same as GetCreated with the text moved to OldValue and NewValue null, so it always
        /// returns a row.
        /// </summary>
        private AuditRow? GetDeleted(object entity, string userName)
        {
            var entityType = entity.GetType();
            var properties = entityType.GetProperties();

            AuditRow auditRow = new()
            {
                DateTime = DateTime.Now,
                Action = ActionEnum.Delete,
                UserName = userName,
                TableName = entityType.Name,
                Details = []
            };

            List<string> keys = [];

            foreach (var property in properties)
            {
                if (property.CustomAttributes.Any(x => x.AttributeType == typeof(AuditableKey)))
                {
                    keys.Add($"{property.Name}: {property.GetValue(entity)}");
                    continue;
                }

                var isIgnored = property.CustomAttributes.Any(x => x.AttributeType == typeof(AuditableIgnore));

                if (isIgnored) continue;

                auditRow.Details.Add(new()
                {
                    PropertyName = property.Name,
                    OldValue = property.GetValue(entity)?.ToString(),
                    NewValue = null,
                });
            }

            auditRow.PrimaryKey = string.Join(" - ", keys);

            return auditRow;
        }

        private AuditRow? GetUpdated(object oldEntity, object newEntity, string userName)
        {
            var entityType = oldEntity.GetType();
            var properties = entityType.GetProperties();

            AuditRow auditRow = new()
            {
                DateTime = DateTime.Now,
                TableName = entityType.Name,
                Action = ActionEnum.Update,
                UserName = userName,
                Details = [],
            };

            List<string> keys = [];

            foreach (var property in properties)
            {
                if (property.CustomAttributes.Any(x => x.AttributeType == typeof(AuditableKey)))
                {
                    // Key values come from the old entity, so a changed key property shows its
                    // previous value.
                    keys.Add($"{property.Name}: {property.GetValue(oldEntity)}");
                    continue;
                }

                var isIgnored = property.CustomAttributes.Any(x => x.AttributeType == typeof(AuditableIgnore));

                if (isIgnored) continue;

                var oldValue = property.GetValue(oldEntity)?.ToString();
                var newValue = property.GetValue(newEntity)?.ToString();

                // Compares text, not values: 5 to 7 gives "5" vs "7" and is recorded, null to null
                // is equal, and objects printing the same ToString text count as unchanged.
                if (oldValue != newValue)
                    auditRow.Details.Add(new()
                    {
                        PropertyName = property.Name,
                        OldValue = oldValue,
                        NewValue = newValue,
                    });
            }

            // With no differing property there is nothing to audit, so the caller gets null rather
            // than an empty Update row.
            if (!auditRow.Details.Any())
                return null;

            auditRow.PrimaryKey = string.Join(" - ", keys);

            return auditRow;
        }
    }
}
