/*
 * Restore-type selection page. The constructor binds a new D052Model as DataContext, and
 * navigation initializes the model from a D051 parameter or resets it; later non-new navigations
 * skip this while the flag is set.
 */
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using CommunityToolkit.Mvvm.Input;
using CyraTra.App.Pages.D051;

namespace CyraTra.App.Pages.D052;

/// <summary>
/// 恢复数据 - 选择恢复类型页面
/// </summary>
public sealed partial class D052Page : Page
{
    private bool _isInitialized = false;
    public D052Model Model { get; }

    public D052Page()
    {
        InitializeComponent();
        Model = new D052Model(this);
        this.DataContext = Model;
        // Required caching keeps this instance, with its model and flag, alive for back
        // navigation.
        this.NavigationCacheMode = NavigationCacheMode.Required;
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        // 如果是新导航（非返回导航），重置初始化标志
        if (e.NavigationMode == NavigationMode.New)
        {
            _isInitialized = false;
        }

        this.NavigationCacheMode = NavigationCacheMode.Required;

        // A cached page reached by back navigation keeps its model state untouched.
        if (!_isInitialized)
        {
            if (e.Parameter is D051Model.D052NavigationParam param)
            {
                _isInitialized = false;
                Model.Initialize(param);
            }
            else
            {
                Model.ResetState();
            }
            _isInitialized = true;
        }
    }
}
