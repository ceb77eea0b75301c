/*
 * Exposes a station's nullable offline flag as two opposite WPF visibilities.
 */
using System.Windows;

namespace RenneZo.Model
{
    public class OnLineStationWrapper
    {
        public string StationName { get; set; }
        public bool? GoOffLine { get; set; }

        public Visibility OnLineVisibility
        {
            get
            {
                // A null or false GoOffLine counts as online, so this shows Visible while
                // OffLineVisibility gives Collapsed.
                return !GoOffLine.HasValue || !GoOffLine.Value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility OffLineVisibility
        {
            get
            {
                return !GoOffLine.HasValue || !GoOffLine.Value ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }
}
