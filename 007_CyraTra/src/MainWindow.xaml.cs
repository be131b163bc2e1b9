/*
 * WPF main window whose constructor builds its layout from the paired XAML markup.
 */
using System.Windows;

namespace CyraTra
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
