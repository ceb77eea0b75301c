/*
 * One audit event with action, type name, local time, user, joined key text and per-property
 * details.
 */
namespace DORRAZO.Audit.Entity
{
    public class AuditRow
    {
        public int Id { get; set; }
        public ActionEnum Action { get; set; }

        public string TableName { get; set; }
        public DateTime DateTime { get; set; }

        public string? PrimaryKey { get; set; }
        public string? UserName { get; set; }
        public List<AuditDetail> Details { get; set; }
    }
}
