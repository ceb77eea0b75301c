/*
 * Maps view names to view instances, with only the configuration view registered, under
 * ConfigurationViewModel.ViewName; GetView indexes the dictionary directly, so any other name
 * throws KeyNotFoundException.
 */
using LauncherPro.ViewModels;
using LauncherPro.Views;
using System.Collections.Generic;
using System.Windows;

namespace LauncherPro.Extension
{
    public class SetupView
    {
        private readonly Dictionary<string, FrameworkElement> _setupView = new Dictionary<string, FrameworkElement>();

        public SetupView(ConfigurationView configurationView)
        {
            _setupView.Add(ConfigurationViewModel.ViewName, configurationView);
        }

        public FrameworkElement GetView(string viewName)
        {
            return _setupView[viewName];
        }
    }
}
