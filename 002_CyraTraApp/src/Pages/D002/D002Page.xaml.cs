/*
 * Creates one D002Model per page and exposes it read-only as Model for the page's bindings.
 */
using CyraTra.App.Util;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace CyraTra.App.Pages.D002 {
    public sealed partial class D002Page : Page {
        public D002Model Model { get; } = new();
        public D002Page() {
            InitializeComponent();
        }
    }
}
