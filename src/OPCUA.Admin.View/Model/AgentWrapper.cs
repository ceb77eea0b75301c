/*
 * Wraps an agent entity for WPF binding: the mutable display state (last activity, expansion flag
 * and the list of collection plan work items) raises change notifications so bound views refresh.
 * GetEntity turns the wrapper back into an Agent for code that works with entities.
 */
using GalaSoft.MvvmLight;
using OPCUA.Admin.Model.Entities;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace OPCUA.Admin.View.Model
{
    public class AgentWrapper : ViewModelBase
    {
        private DateTime _lastActivity;
        private ObservableCollection<CollectionPlanWorkWrapper> _collectionPlansWork;
        private bool _isExpanded;
        public int Id { get; set; }
        public string Name { get; set; }
       
        public DateTime LastActivity { 
            get => _lastActivity;
            set
            {
                _lastActivity = value;
                RaisePropertyChanged(nameof(LastActivity));
            }
        
        }
        public bool IsExpanded {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }

        public ObservableCollection<CollectionPlanWorkWrapper> CollectionPlansWork { 
            get => _collectionPlansWork;
            set
            {
                _collectionPlansWork = value;
                RaisePropertyChanged(nameof(CollectionPlansWork));
            }
        }

        /// <summary>
        /// Builds a new Agent on every read, mapping each wrapper in CollectionPlansWork to its
        /// CollectionPlan. CollectionPlansWork must be set first, because Select on a null
        /// collection throws ArgumentNullException.
        /// </summary>
        public Agent GetEntity => new Agent { Id = Id, Name = Name, LastActivity = LastActivity, CollectionPlansWork = CollectionPlansWork.Select(x => x.CollectionPlan).ToList() };
    }
}
