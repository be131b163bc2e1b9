/*
 * Code-behind for a user control that does nothing beyond loading its XAML layout in the
 * constructor.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using CommunityToolkit.Mvvm.Input;

namespace CyraTra.App.Pages.D052.Controls
{
    public sealed partial class InsufficientSpaceDialog : UserControl
    {
        public InsufficientSpaceDialog()
        {
            this.InitializeComponent();
        }
    }
}
