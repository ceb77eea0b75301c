/*
 * Fetches prelicense data from the license service and either shows it in Data or saves it to a
 * text file the user picks. Both commands set the shared Working flag while they run and show an
 * error dialog if any step throws, including the file write. Activated and Deactivated empty Data,
 * so generated text does not carry over between visits.
 */
using System;
using System.IO;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using DorraZo.License.Service.Artifact.Interface;
using RenneZo.Extension;

namespace RenneZo.ViewModels
{
    /// <summary>
    /// VM for FileGeneratorView
    /// </summary>
    public class FileGeneratorViewModel : BaseViewModel
    {
        private readonly ILicenseService _service;
        
        private string _data;

        /// <summary>
        /// Generated code 
        /// </summary>
        public string Data
        {
            get => _data;
            set
            {
                _data = value;
                RaisePropertyChanged(nameof(Data));
            }
        }
        
        /// <summary>
        /// Command to generate file
        /// </summary>
        private ICommand _generateFileCommand;

        /// <summary>
        /// Get generate file command.
        /// </summary>
        public ICommand GenerateFileCommand => _generateFileCommand ?? (_generateFileCommand = new RelayCommand(GenerateFile, false));

        /// <summary>
        /// Command to generate prelicense code
        /// </summary>
        private ICommand _generateCommand;

        /// <summary>
        /// Get generate code command.
        /// </summary>
        public ICommand GenerateCommand => _generateCommand ?? (_generateCommand = new RelayCommand(GenerateCode, false));
        
        public FileGeneratorViewModel()
        {
            _service = LicenseApp.Instance.ServiceProvider.GetRequiredService<ILicenseService>();
        }

        public void Activated()
        {
            CleanFields();
        }


        public void Deactivated()
        {
            CleanFields();
        }

        private async void GenerateCode()
        {
            Working = true;

            try
            {
                // On failure Data keeps its earlier value and only the error dialog appears.
                Data = await _service.GetPrelicenseData();
            }
            catch (Exception)
            {
                await ShowMessage(Resources.Resource.FileGenerateError, Resources.Resource.Error);
            }
            finally
            {
                Working = false;
            }
        }

        private async void GenerateFile()
        {            
            Working = true;

            try
            {
                // The data is fetched before the save dialog opens, so a service failure shows the
                // error without asking for a file.
                var data = await _service.GetPrelicenseData();

                // RestoreDirectory puts the process working directory back after the dialog
                // closes. The suggested name is only a default the user can change.
                var dialog = new SaveFileDialog
                {
                    Filter = @"Text Files (*.txt)| *.txt",
                    FilterIndex = 0,
                    RestoreDirectory = true,
                    Title = Resources.Resource.ExportFile,
                    FileName = "PreLicense.txt"
                };
                
                var result = dialog.ShowDialog();

                // A cancelled dialog (false), an unset result (null) or an empty name returns
                // without writing anything. The finally block still runs on this return.
                if (result == null || !result.Value || string.IsNullOrEmpty(dialog.FileName))
                {
                    Working = false;
                    return;
                }

                var filepath = dialog.FileName;
                
                // WriteAllTextAsync creates the file or replaces the content of an existing file
                // at that path.
                await File.WriteAllTextAsync(filepath, data);
                
                // The chosen path is passed as the format argument, so the success message can
                // show where the file went.
                await ShowMessage(string.Format(Resources.Resource.FileGenerateOk, filepath), Resources.Resource.FileGenerteTittle);
            }
            catch (Exception)
            {
                await ShowMessage(Resources.Resource.FileGenerateError, Resources.Resource.Error);
            }
            finally
            {
                Working = false;
            }
        }

        private void CleanFields()
        {
            // Called on both activation and deactivation, so the view opens blank.
            Data = string.Empty;
        }
    }
}
