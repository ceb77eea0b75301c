/*
 * Adapts a collection plan work entity for data binding. Every setter writes straight through to
 * the wrapped entity, then raises PropertyChanged for that property and for any read-only property
 * computed from it. The computed properties (formatted last sample, play/stop visibility, error
 * flag) read the entity on each access instead of caching. Changes made directly to the entity are
 * therefore seen on the next read, but they raise no notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Model.Enum;

namespace OPCUA.Admin.View.Model
{
    public class CollectionPlanWorkWrapper : INotifyPropertyChanged
    {
        /// <summary>
        /// Held by reference and never replaced; the wrapper keeps no copies of the entity's
        /// values.
        /// </summary>
        private readonly CollectionPlanWork _collectionPlanWork;

        public CollectionPlanWork CollectionPlan => _collectionPlanWork;

        public int CollectionPlanId
        {
            get { return _collectionPlanWork.CollectionPlanId; }
            set
            {
                _collectionPlanWork.CollectionPlanId = value;
                RaisePropertyChanged();
            }
        }

        public string CollectionPlanName
        {
            get { return _collectionPlanWork.CollectionPlanName; }
            set
            {
                _collectionPlanWork.CollectionPlanName = value;
                RaisePropertyChanged();
            }
        }

        public string FullPath
        {
            get { return _collectionPlanWork.FullPath; }
            set
            {
                _collectionPlanWork.FullPath = value;
                RaisePropertyChanged();
            }
        }

        public DateTime LastSample
        {
            get { return _collectionPlanWork.LastSample; }
            set
            {
                _collectionPlanWork.LastSample = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(FormattedLastSample));
            }
        }

        /// <summary>
        /// DateTime.MinValue, the default of an unset DateTime, is shown as an empty string. Any
        /// other value uses a fixed 24-hour format, so five past two in the afternoon renders its
        /// time part as 14:05:00.
        /// </summary>
        public string FormattedLastSample => (_collectionPlanWork.LastSample == DateTime.MinValue
            ? ""
            : _collectionPlanWork.LastSample.ToString("yyyy-MM-dd HH:mm:ss")
            );

        public CollectionPlanStatusEnum Status
        {
            get { return _collectionPlanWork.Status; }
            set
            {
                _collectionPlanWork.Status = value;
                RaisePropertyChanged();
                // Both visibility flags depend on Status, so they are re-raised here. Stopped or
                // Error shows play, Running shows stop, and any other status hides both.
                RaisePropertyChanged(nameof(StopVisible));
                RaisePropertyChanged(nameof(PlayVisible));
            }
        }

        public bool StopVisible => _collectionPlanWork.Status == CollectionPlanStatusEnum.Running;

        public bool PlayVisible =>
            _collectionPlanWork.Status == CollectionPlanStatusEnum.Stopped ||
            _collectionPlanWork.Status == CollectionPlanStatusEnum.Error;

        public string Error
        {
            get { return _collectionPlanWork.Error; }
            set
            {
                _collectionPlanWork.Error = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HasError));
            }
        }

        /// <summary>
        /// Error text that is only whitespace counts as no error.
        /// </summary>
        public bool HasError => !string.IsNullOrWhiteSpace(Error);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so setters can call this without
        /// an argument.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public CollectionPlanWorkWrapper(CollectionPlanWork collectionPlanWork)
        {
            _collectionPlanWork = collectionPlanWork;
        }


    }
}
