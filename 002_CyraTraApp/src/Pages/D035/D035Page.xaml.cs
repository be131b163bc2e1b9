/*
 * Loads, refreshes or re-themes a page whose instance and model survive navigation, choosing by
 * the page just left. That page comes from the back stack on a new navigation and from the forward
 * stack on a back navigation. Leaving for D031Page turns caching off and disposes the model.
 */
using System;
using System.Linq;

namespace CyraTra.App.Pages.D035
{
    public sealed partial class D035Page : global::Microsoft.UI.Xaml.Controls.Page
    {
        public global::CyraTra.App.Pages.D035.D035Model Model { get; }

        public D035Page()
        {
            this.InitializeComponent();
            this.Model = new global::CyraTra.App.Pages.D035.D035Model(this);
            // Required caching keeps this instance and its Model across navigations, so returning
            // here can refresh existing state instead of rebuilding it.
            this.NavigationCacheMode = global::Microsoft.UI.Xaml.Navigation.NavigationCacheMode.Required;
        }

        protected override void OnNavigatedTo(global::Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            // Forward and refresh navigations leave this null, which falls through to a full load.
            Type? SourcePageType = null;
            if (e.NavigationMode == global::Microsoft.UI.Xaml.Navigation.NavigationMode.New)
            {
                // On a new navigation the newest back-stack entry is the page just left; on a back
                // navigation the newest forward-stack entry is.
                SourcePageType = this.Frame.BackStack.LastOrDefault()?.SourcePageType;
            }
            else if (e.NavigationMode == global::Microsoft.UI.Xaml.Navigation.NavigationMode.Back)
            {
                SourcePageType = this.Frame.ForwardStack.LastOrDefault()?.SourcePageType;
            }

            if (SourcePageType == typeof(CyraTra.App.Pages.D036.D036Page))
            {
                this.Model.RefreshModel();
            }
            else if (SourcePageType == typeof(CyraTra.App.Pages.D071.D071Page))
            {
                RefreshThemeForCachedPage();
            }
            else
            {
                // Any other origin, including none, reloads from the parameter, so it must be a
                // NavigateParam here or the cast throws.
                this.Model.LoadModel((global::CyraTra.App.Pages.D035.D035Model.NavigateParam)e.Parameter);
            }
        }

        private void RefreshThemeForCachedPage()
        {
            var navigationFrame = App.MainWindow?.NavigationFrame;
            if (navigationFrame == null) return;

            global::Microsoft.UI.Xaml.ElementTheme requestedTheme = navigationFrame.RequestedTheme;
            // Switching briefly to Default makes the final assignment a real value change even
            // when the theme already matches.
            if (this.RequestedTheme == requestedTheme && requestedTheme != global::Microsoft.UI.Xaml.ElementTheme.Default)
            {
                this.RequestedTheme = global::Microsoft.UI.Xaml.ElementTheme.Default;
            }
            this.RequestedTheme = requestedTheme;

            if (this.FileRuleList != null)
            {
                if (this.FileRuleList.RequestedTheme == requestedTheme && requestedTheme != global::Microsoft.UI.Xaml.ElementTheme.Default)
                {
                    this.FileRuleList.RequestedTheme = global::Microsoft.UI.Xaml.ElementTheme.Default;
                }
                this.FileRuleList.RequestedTheme = requestedTheme;
            }
        }

        protected override void OnNavigatedFrom(global::Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            if (e.SourcePageType == typeof(CyraTra.App.Pages.D031.D031Page))
            {
                // Caching is disabled before disposal so a later visit builds a new page and model
                // instead of reusing the disposed one.
                this.NavigationCacheMode = global::Microsoft.UI.Xaml.Navigation.NavigationCacheMode.Disabled;
                this.Model.Dispose();
            }
        }
    }
}
