// Stand-in for Material Design in XAML's DialogHost (the MaterialDesignThemes package is not served here):
// a host with an Identifier; Show(content, identifier) shows the content over the host of that identifier
// and completes with the parameter of CloseDialogCommand. While open, the host's own content is disabled
// and keyboard focus moves into the dialog.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace MaterialDesignThemes.Wpf
{
    public class DialogHost : ContentControl
    {
        private static readonly List<DialogHost> LoadedHosts = new List<DialogHost>();

        public static readonly RoutedCommand CloseDialogCommand = new RoutedCommand();

        public static readonly DependencyProperty IdentifierProperty =
            DependencyProperty.Register(nameof(Identifier), typeof(object), typeof(DialogHost));

        public static readonly DependencyProperty DialogContentProperty =
            DependencyProperty.Register(nameof(DialogContent), typeof(object), typeof(DialogHost));

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(DialogHost));

        private TaskCompletionSource<object> _session;

        public object Identifier
        {
            get => GetValue(IdentifierProperty);
            set => SetValue(IdentifierProperty, value);
        }

        public object DialogContent
        {
            get => GetValue(DialogContentProperty);
            set => SetValue(DialogContentProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public DialogHost()
        {
            Template = BuildTemplate();
            // Closing cannot be cancelled here; the library first raises DialogClosing, and its
            // handlers may cancel.
            CommandBindings.Add(new CommandBinding(CloseDialogCommand, (_, e) => Close(e.Parameter)));
            Loaded += (_, _) => LoadedHosts.Add(this);
            Unloaded += (_, _) => LoadedHosts.Remove(this);
        }

        public static Task<object> Show(object content, object dialogIdentifier)
        {
            // This takes the first loaded host whose Identifier equals dialogIdentifier, whereas
            // Material Design's DialogHost throws InvalidOperationException when more than one
            // loaded host matches.
            var host = LoadedHosts.FirstOrDefault(h => Equals(h.Identifier, dialogIdentifier))
                       ?? throw new InvalidOperationException($"No loaded DialogHost has the Identifier '{dialogIdentifier}'.");
            if (host.IsOpen)
            {
                throw new InvalidOperationException("DialogHost is already open.");
            }

            host._session = new TaskCompletionSource<object>();
            host.DialogContent = content;
            host.IsOpen = true;
            host.Dispatcher.BeginInvoke(new Action(() => ((UIElement)host.GetTemplateChild("Overlay"))?.MoveFocus(new TraversalRequest(FocusNavigationDirection.First))), DispatcherPriority.Loaded);
            CommandManager.InvalidateRequerySuggested();
            return host._session.Task;
        }

        private void Close(object parameter)
        {
            IsOpen = false;
            DialogContent = null;
            _session?.TrySetResult(parameter);
        }

        /// <summary>
        /// This template is fixed: a white card with padding of 16, over a half-transparent black
        /// overlay, both inside the host's grid. The library instead shows the dialog in a popup
        /// styled by the theme.
        /// </summary>
        private static ControlTemplate BuildTemplate()
        {
            var dialog = new FrameworkElementFactory(typeof(ContentPresenter));
            dialog.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(DialogContentProperty));

            var card = new FrameworkElementFactory(typeof(Border));
            card.SetValue(Border.BackgroundProperty, Brushes.White);
            card.SetValue(Border.PaddingProperty, new Thickness(16));
            card.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            card.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            card.AppendChild(dialog);

            var overlay = new FrameworkElementFactory(typeof(Border));
            overlay.Name = "Overlay";
            overlay.SetValue(Border.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)));
            overlay.SetValue(VisibilityProperty, Visibility.Collapsed);
            overlay.AppendChild(card);

            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.Name = "Content";
            var grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(content);
            grid.AppendChild(overlay);

            var template = new ControlTemplate(typeof(DialogHost)) { VisualTree = grid };
            var open = new Trigger { Property = IsOpenProperty, Value = true };
            open.Setters.Add(new Setter(VisibilityProperty, Visibility.Visible, "Overlay"));
            open.Setters.Add(new Setter(IsEnabledProperty, false, "Content"));
            template.Triggers.Add(open);
            return template;
        }
    }
}
