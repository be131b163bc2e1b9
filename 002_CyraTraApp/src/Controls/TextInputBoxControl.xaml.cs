/*
 * Constructs a WinUI user control by loading the layout defined in its paired XAML markup.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace CyraTra.App.Controls
{
    public sealed partial class TextInputBoxControl : UserControl
    {
        public TextInputBoxControl()
        {
            // Builds the XAML elements; named parts are unavailable until this runs.
            this.InitializeComponent();
        }
    }

} //end namespace
