using System.Windows;
using System.Windows.Controls;

namespace RenneZo.Views.Dialog
{
    /// <summary>
    /// Lógica de interacción para Dialog.xaml
    /// </summary>
    public partial class Dialog
    {
        public Dialog()
        {
            // This must run here so Message and Tittle exist when ShowMessage fills them in its
            // object initializer.
            InitializeComponent();
        }
    }
}
