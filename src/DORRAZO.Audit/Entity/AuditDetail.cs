/*
 * One audited property: its name plus its old and new values as text.
 */
namespace DORRAZO.Audit.Entity
{
    public class AuditDetail
    {
        public int Id { get; set; }
        public int AuditRowId { get; set; }
        public string PropertyName { get; set; }
        public string? OldValue { get; set; }
        public string? NewValue { get; set; }

        public AuditRow AuditRow { get; set; }
    }
}
