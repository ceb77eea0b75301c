/*
 * Wraps an audit row for display and derives flags from it that tell a view which parts to show.
 * Replacing the row raises change notifications for the row and all four flags, so bound views
 * re-read them.
 */
using GalaSoft.MvvmLight;
using DORRAZO.Audit.Entity;
using System.Linq;

namespace OPCUA.Admin.View.Model
{
    public class AuditWrapper : ViewModelBase
    {

        private AuditRow _auditRow;
        public AuditRow AuditRow
        {
            get { return _auditRow; }
            set
            {
                this._auditRow = value;
                RaisePropertyChanged(nameof(AuditRow));
                RaisePropertyChanged(nameof(HasDetails));
                RaisePropertyChanged(nameof(HasPrimaryInfo));
                RaisePropertyChanged(nameof(HasNewColumn));
                RaisePropertyChanged(nameof(HasOldColumn));
            }
        }

        /// <summary>
        /// False when there is no row, when its details are null, or when the details are empty.
        /// </summary>
        public bool HasDetails => AuditRow?.Details?.Any() ?? false;

        public bool HasPrimaryInfo => !string.IsNullOrEmpty(AuditRow?.PrimaryKey);

        /// <summary>
        /// True for updates and deletes, while the new-column flag below is true for updates and
        /// creates, so an update shows both columns and a create or delete shows one.
        /// </summary>
        public bool HasOldColumn => AuditRow.Action == ActionEnum.Update || AuditRow.Action == ActionEnum.Delete;

        public bool HasNewColumn => AuditRow.Action == ActionEnum.Update || AuditRow.Action == ActionEnum.Create;
    }
}
