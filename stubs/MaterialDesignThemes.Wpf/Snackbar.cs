// Stand-in for Material Design in XAML's Snackbar and its message queue (the MaterialDesignThemes package
// is not served here): Enqueue shows each message in turn at the foot of the Snackbar for a few seconds.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace MaterialDesignThemes.Wpf
{
    public interface ISnackbarMessageQueue
    {
        void Enqueue(object content);
    }

    public class SnackbarMessageQueue : ISnackbarMessageQueue
    {
        internal event Action<object> Enqueued;

        /// <summary>
        /// A null message is accepted here and shows as empty text, whereas the library's Enqueue
        /// throws ArgumentNullException.
        /// </summary>
        public void Enqueue(object content) => Enqueued?.Invoke(content);
    }

    public class Snackbar : ContentControl
    {
        private readonly Queue<object> _pending = new Queue<object>();
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };

        /// <summary>
        /// This is get-only and created here; in the library, MessageQueue is a settable dependency
        /// property.
        /// </summary>
        public SnackbarMessageQueue MessageQueue { get; }

        public Snackbar()
        {
            Visibility = Visibility.Collapsed;
            Background = Brushes.DimGray;
            Foreground = Brushes.White;
            Padding = new Thickness(16, 8, 16, 8);
            VerticalAlignment = VerticalAlignment.Bottom;
            HorizontalAlignment = HorizontalAlignment.Center;
            MessageQueue = new SnackbarMessageQueue();
            MessageQueue.Enqueued += message => Dispatcher.BeginInvoke(() => Add(message));
            _timer.Tick += (_, _) => ShowNext();
        }

        private void Add(object message)
        {
            _pending.Enqueue(message);
            if (!_timer.IsEnabled)
            {
                ShowNext();
            }
        }

        private void ShowNext()
        {
            if (_pending.Count == 0)
            {
                _timer.Stop();
                Visibility = Visibility.Collapsed;
                return;
            }

            Content = new Border { Background = Background, Padding = Padding, Child = new TextBlock { Text = _pending.Dequeue()?.ToString() } };
            Visibility = Visibility.Visible;
            _timer.Start();
        }
    }
}
