/*
 * WinUI page that builds its view model with a reference to itself and, on each navigation to it,
 * hands the navigation parameter to that model to load.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using CyraTra.App.Controls;
using TileListControl;

namespace CyraTra.App.Pages.D036
{
    public sealed partial class D036Page : Page
    {
        #region 综合模板控件

        /// <summary>
        /// 选中的标签页
        /// </summary>
        private int _selectedTabIndex;

        #endregion

        /// <summary>
        /// 初始化实例
        /// </summary>
        public D036Page()
        {
            // Builds the XAML elements first, so the page passed to the model already has them.
            InitializeComponent();
            this.Model = new D036Model(this);
        }

        /// <summary>
        /// 视图模型对象
        /// </summary>
        public D036Model Model { get; }

        /// <summary>
        /// 本方法在当前对象即将显示时执行
        /// </summary>
        /// <param name="e">事件数据</param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // The cast requires the parameter to be a D036Model.NavigateParam; a null passes
            // through as null, while any other type throws InvalidCastException.
            this.Model.LoadModel((D036Model.NavigateParam)e.Parameter);
        }
    }
}
