/*
 * Shows the stations currently online by polling the license service every 3 seconds while the
 * view is active. It also lets the user send a go-offline order to a station or remove a station's
 * online entry. Activated starts a background loop that runs RefreshData on the UI thread.
 * Deactivated empties the list and cancels the shared token source, which ends the loop and makes
 * an in-flight refresh discard its result. A refresh error also cancels the source, so polling
 * stays stopped until the next activation.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Extensions.DependencyInjection;
using DorraZo.License.Service.Artifact.Interface;
using RenneZo.Extension;
using RenneZo.Model;

namespace RenneZo.ViewModels
{
    /// <summary>
    /// VM for OnlineStationView
    /// </summary>
    public class OnLineStationViewModel : BaseViewModel
    {
        private readonly ILicenseService _service;

        #region Data

        /// <summary>
        /// Starts empty so HasStations and NotHasStation can be evaluated before the first refresh.
        /// </summary>
        private ObservableCollection<OnLineStationWrapper> _stations = new ObservableCollection<OnLineStationWrapper>();
        
        /// <summary>
        /// Stations on line.
        /// </summary>
        public ObservableCollection<OnLineStationWrapper> Stations
        {
            get => _stations;
            set
            {
                _stations = value;
                RaisePropertyChanged(nameof(Stations));
                // The two flags are computed from Stations, so they are raised only here. This is
                // why refreshes replace the whole collection instead of editing it.
                RaisePropertyChanged(nameof(HasStations));
                RaisePropertyChanged(nameof(NotHasStation));
            }
        }
        
        /// <summary>
        /// Task cancellation
        /// </summary>
        private CancellationTokenSource _updateTaskCancellationTokenSource;
        
        /// <summary>
        /// Flag if the station has online stations.
        /// </summary>
        public bool HasStations => Stations.Any();
        
        /// <summary>
        /// Flag if the station does not have online stations.
        /// </summary>
        public bool NotHasStation => !Stations.Any();
        
        #endregion
        
        #region Commands

        /// <summary>
        /// Command to go off line a station
        /// </summary>
        private ICommand _goOffLineCommand;
        /// <summary>
        /// The command parameter is the station wrapper to act on.
        /// </summary>
        public ICommand GoOffLineCommand => _goOffLineCommand ?? (_goOffLineCommand = new RelayCommand<OnLineStationWrapper>(GoOffLineStation, false));

        /// <summary>
        /// Command to remove a online station from data base.
        /// </summary>
        private ICommand _deleteSationOnLineCommand;

        public ICommand DeleteStationOnlineCommand =>
            _deleteSationOnLineCommand ?? (_deleteSationOnLineCommand = new RelayCommand<OnLineStationWrapper>(DeleteStationOnline, false));

        #endregion
        
        public OnLineStationViewModel()
        {
            _service = LicenseApp.Instance.ServiceProvider.GetRequiredService<ILicenseService>();
        }

        #region Command Methods

        public void Activated()
        {
            Working = true;
            EnableRefresh();
            // Working is reset at once because EnableRefresh only starts the loop and returns
            // without waiting for the first query.
            Working = false;
        }

        public void Deactivated()
        {
            CleanData();
            // Cancelling makes the pending Task.Delay throw, which ends the polling task. Any
            // later result is discarded by the token check in RefreshData.
            _updateTaskCancellationTokenSource?.Cancel();
        }

        private void CleanData()
        {
            Stations = new ObservableCollection<OnLineStationWrapper>();
        }
        
        #endregion
        
        #region Query

        
        /// <summary>
        /// Enable process to refresh the list of online stations.
        /// </summary>
        private void EnableRefresh()
        {
            // Each activation creates a new source and stores it in the field, so RefreshData and
            // Deactivated always use the most recent one.
            _updateTaskCancellationTokenSource = new CancellationTokenSource();
            var token = _updateTaskCancellationTokenSource.Token;

            Task.Run(async () =>
            {
                // The delay is in milliseconds, so the list is queried about every 3 seconds.
                var delay = 3000;

                while (!token.IsCancellationRequested)
                {
                    // Invoke waits only until RefreshData reaches its first await, not until the
                    // query finishes. A query slower than the delay can therefore overlap the next
                    // one.
                    Application.Current?.Dispatcher?.Invoke(RefreshData);

                    if (token.IsCancellationRequested)
                    {
                        // Throwing inside the worker ends the task as cancelled instead of
                        // starting another delay.
                        token.ThrowIfCancellationRequested();
                    }
                    
                    // Passing the token makes the delay throw on cancellation, which ends the loop
                    // at once instead of after the remaining wait.
                    await Task.Delay(delay, _updateTaskCancellationTokenSource.Token);
                }
            }, _updateTaskCancellationTokenSource.Token);
        }

        /// <summary>
        /// Refresh the query to get online stations.
        /// </summary>
        private async void RefreshData()
        {
            try
            {
                // The token is read before the await, so a cancellation during the query drops its
                // result and a deactivated view stays empty.
                var token = _updateTaskCancellationTokenSource.Token;
                var result = await _service.GetStationsOnLine();
                if (token.IsCancellationRequested) return;
                Stations = new ObservableCollection<OnLineStationWrapper>(result.Select(s => new OnLineStationWrapper
                {
                    StationName = s.StationName,
                    GoOffLine = s.GoOffLine
                }));
            }
            catch (Exception)
            {
                // Polling stops after any error, so the error dialog is not repeated every 3
                // seconds. Activating the view again restarts it.
                _updateTaskCancellationTokenSource?.Cancel();
                await ShowMessage(Resources.Resource.ErrorGetStations, Resources.Resource.Error);
            }
        }
        
        /// <summary>
        /// Send the go off line order to station.
        /// </summary>
        /// <param name="station">Selected Station</param>
        private async void GoOffLineStation(OnLineStationWrapper station)
        {
            Working = true;
            try
            {
                // The local list is not changed here; the next poll shows the station's new state.
                await _service.GoOffLineStation(station.StationName);
            }
            catch (Exception)
            {
                await ShowMessage(Resources.Resource.ErrorGoOffLineStations, Resources.Resource.Error);
            }
            finally
            {
                Working = false;
            }
        }

        /// <summary>
        /// Remove on data base the table for online station. 
        /// </summary>
        /// <param name="station">Selected Station</param>
        private async void DeleteStationOnline(OnLineStationWrapper station)
        {
            Working = true;
            try
            {
                // As with the go-offline order, the list reflects this only at the next poll.
                await _service.Disconnect(station.StationName);
            }
            catch (Exception)
            {
                await ShowMessage(Resources.Resource.ErrorDeleteStations, Resources.Resource.Error);
            }
            finally
            {
                Working = false;
            }
        }

        #endregion
    }
}
