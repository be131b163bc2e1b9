/*
 * Page code-behind that exposes one D001Model instance for the XAML bindings.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace CyraTra.App.Pages.D001
{
    public sealed partial class D001Page : Page
    {
        public D001Model Model { get; } = new();

        public D001Page()
        {
            InitializeComponent();
        }
    }
}
