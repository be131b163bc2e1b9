/*
 * Its constructor loads the control's XAML layout and adds no state or behavior of its own.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;

namespace CyraTra.App.Pages.D053.Controls;

public sealed partial class InsufficientSpaceDialog : UserControl
{
    public InsufficientSpaceDialog()
    {
        this.InitializeComponent();
    }
}
