#pragma warning disable 1591

namespace CyraTra.App.SBApp_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private object Activate_74_ObservableCollection() { return new global::System.Collections.ObjectModel.ObservableCollection<global::TileListControl.TileItemData>(); }
        private object Activate_75_Collection() { return new global::System.Collections.ObjectModel.Collection<global::TileListControl.TileItemData>(); }
        private object Activate_76_TileItemData() { return new global::TileListControl.TileItemData(); }
        private object Activate_78_TabControl() { return new global::TabBarControl.TabControl(); }
        private object Activate_82_D036Page() { return new global::CyraTra.App.Pages.D036.D036Page(); }
        private object Activate_84_WrapPanel() { return new global::CommunityToolkit.WinUI.Controls.WrapPanel(); }
        private object Activate_89_BehaviorCollection() { return new global::Microsoft.Xaml.Interactivity.BehaviorCollection(); }
        private object Activate_91_ContainerWidthSyncBehavior() { return new global::CyraTra.App.Behaviors.ContainerWidthSyncBehavior(); }
        private object Activate_94_WidthSyncBehavior() { return new global::CyraTra.App.Behaviors.WidthSyncBehavior(); }
        private object Activate_95_D041Page() { return new global::CyraTra.App.Pages.D041.D041Page(); }
        private object Activate_96_PasswordInputDialog() { return new global::CyraTra.App.Pages.D051.Controls.PasswordInputDialog(); }
        private object Activate_97_IconCheckBox() { return new global::CyraTra.App.Controls.IconCheckBox(); }
        private object Activate_100_D051Page() { return new global::CyraTra.App.Pages.D051.D051Page(); }
        private object Activate_102_InsufficientSpaceDialog() { return new global::CyraTra.App.Pages.D052.Controls.InsufficientSpaceDialog(); }
        private object Activate_103_D052Page() { return new global::CyraTra.App.Pages.D052.D052Page(); }
        private object Activate_105_InsufficientSpaceDialog() { return new global::CyraTra.App.Pages.D053.Controls.InsufficientSpaceDialog(); }
        private object Activate_106_D053Page() { return new global::CyraTra.App.Pages.D053.D053Page(); }
        private object Activate_108_D054Page() { return new global::CyraTra.App.Pages.D054.D054Page(); }
        private object Activate_111_D061Page() { return new global::CyraTra.App.Pages.D061.D061Page(); }
        private object Activate_112_D061Model() { return new global::CyraTra.App.Pages.D061.D061Model(); }
        private object Activate_114_CollectConsentSwitchControl() { return new global::DragListControls.Controls.CollectConsentSwitchControl(); }
        private object Activate_115_D071Page() { return new global::CyraTra.App.Pages.D071.D071Page(); }
        private object Activate_116_D071Model() { return new global::CyraTra.App.Pages.D071.D071Model(); }
        private object Activate_117_AcrylicBrush() { return new global::Microsoft.UI.Xaml.Media.AcrylicBrush(); }
        private object Activate_121_AnimatedIcon() { return new global::Microsoft.UI.Xaml.Controls.AnimatedIcon(); }
        private object Activate_125_AnimatedAcceptVisualSource() { return new global::Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedAcceptVisualSource(); }
        private object Activate_129_AnimatedChevronDownSmallVisualSource() { return new global::Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedChevronDownSmallVisualSource(); }
        private object Activate_135_TreeViewNode() { return new global::Microsoft.UI.Xaml.Controls.TreeViewNode(); }

        private void MapAdd_4_XamlControlsResources(object instance, object key, object item)
        {
            global::System.Collections.Generic.IDictionary<object, object> collection = (global::System.Collections.Generic.IDictionary<object, object>)instance;
            object key_local = (object)key;
            object item_local = (object)item;
            collection.Add(key_local, item_local);
        }

        private void VectorAdd_21_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<double> collection = (global::System.Collections.Generic.ICollection<double>)instance;
            double item_local = (double)item;
            collection.Add(item_local);
        }

        private void VectorAdd_22_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<double> collection = (global::System.Collections.Generic.ICollection<double>)instance;
            double item_local = (double)item;
            collection.Add(item_local);
        }

        private void VectorAdd_26_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<string> collection = (global::System.Collections.Generic.ICollection<string>)instance;
            string item_local = (string)item;
            collection.Add(item_local);
        }

        private void VectorAdd_27_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<string> collection = (global::System.Collections.Generic.ICollection<string>)instance;
            string item_local = (string)item;
            collection.Add(item_local);
        }

        private void VectorAdd_74_ObservableCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::TileListControl.TileItemData> collection = (global::System.Collections.Generic.ICollection<global::TileListControl.TileItemData>)instance;
            global::TileListControl.TileItemData item_local = (global::TileListControl.TileItemData)item;
            collection.Add(item_local);
        }

        private void VectorAdd_75_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::TileListControl.TileItemData> collection = (global::System.Collections.Generic.ICollection<global::TileListControl.TileItemData>)instance;
            global::TileListControl.TileItemData item_local = (global::TileListControl.TileItemData)item;
            collection.Add(item_local);
        }

        private void VectorAdd_89_BehaviorCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DependencyObject> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.DependencyObject>)instance;
            global::Microsoft.UI.Xaml.DependencyObject item_local = (global::Microsoft.UI.Xaml.DependencyObject)item;
            collection.Add(item_local);
        }

        private void VectorAdd_136_IList(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode> collection = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode>)instance;
            global::Microsoft.UI.Xaml.Controls.TreeViewNode item_local = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)item;
            collection.Add(item_local);
        }

        private void StaticInitializer_0_Color()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Windows.UI.Color).TypeHandle);
        }

        private void StaticInitializer_1_ValueType()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.ValueType).TypeHandle);
        }

        private void StaticInitializer_3_Byte()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Byte).TypeHandle);
        }

        private void StaticInitializer_4_XamlControlsResources()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.XamlControlsResources).TypeHandle);
        }

        private void StaticInitializer_7_DriveMatchConverter()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Converters.DriveMatchConverter).TypeHandle);
        }

        private void StaticInitializer_9_Thickness()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Thickness).TypeHandle);
        }

        private void StaticInitializer_11_CleanTextInputBox()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.CleanTextInputBox).TypeHandle);
        }

        private void StaticInitializer_15_ConfirmDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.ConfirmDialog).TypeHandle);
        }

        private void StaticInitializer_19_CustomModalDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.CustomModalDialog).TypeHandle);
        }

        private void StaticInitializer_20_DonutChart()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.DonutChart).TypeHandle);
        }

        private void StaticInitializer_21_ObservableCollection()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<double>).TypeHandle);
        }

        private void StaticInitializer_22_Collection()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<double>).TypeHandle);
        }

        private void StaticInitializer_23_DropDownButton()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.DropDownButton).TypeHandle);
        }

        private void StaticInitializer_25_DriveSelector()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.DriveSelector).TypeHandle);
        }

        private void StaticInitializer_26_ObservableCollection()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<string>).TypeHandle);
        }

        private void StaticInitializer_27_Collection()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<string>).TypeHandle);
        }

        private void StaticInitializer_29_NumericSelector()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.NumericSelector).TypeHandle);
        }

        private void StaticInitializer_30_IEnumerable()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IEnumerable<int>).TypeHandle);
        }

        private void StaticInitializer_31_OkDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.OkDialog).TypeHandle);
        }

        private void StaticInitializer_34_PasswordInputBox()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.PasswordInputBox).TypeHandle);
        }

        private void StaticInitializer_36_PrioritySelector()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.PrioritySelector).TypeHandle);
        }

        private void StaticInitializer_37_PriorityType()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.PriorityType).TypeHandle);
        }

        private void StaticInitializer_38_Enum()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Enum).TypeHandle);
        }

        private void StaticInitializer_39_TextInputBoxControl()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.TextInputBoxControl).TypeHandle);
        }

        private void StaticInitializer_40_ThreeChoiceDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.ThreeChoiceDialog).TypeHandle);
        }

        private void StaticInitializer_41_MainWindow()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.MainWindow).TypeHandle);
        }

        private void StaticInitializer_44_IAsyncRelayCommand()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand).TypeHandle);
        }

        private void StaticInitializer_45_IRelayCommand()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CommunityToolkit.Mvvm.Input.IRelayCommand).TypeHandle);
        }

        private void StaticInitializer_46_D000Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D000.D000Page).TypeHandle);
        }

        private void StaticInitializer_48_D001Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D001.D001Page).TypeHandle);
        }

        private void StaticInitializer_49_D001Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D001.D001Model).TypeHandle);
        }

        private void StaticInitializer_50_ObservableObject()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CommunityToolkit.Mvvm.ComponentModel.ObservableObject).TypeHandle);
        }

        private void StaticInitializer_51_D002Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D002.D002Page).TypeHandle);
        }

        private void StaticInitializer_52_D002Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D002.D002Model).TypeHandle);
        }

        private void StaticInitializer_53_D021Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D021.D021Page).TypeHandle);
        }

        private void StaticInitializer_54_D021Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D021.D021Model).TypeHandle);
        }

        private void StaticInitializer_55_D022Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D022.D022Page).TypeHandle);
        }

        private void StaticInitializer_56_D022Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D022.D022Model).TypeHandle);
        }

        private void StaticInitializer_57_PasswordChangeDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.D031.Controls.PasswordChangeDialog).TypeHandle);
        }

        private void StaticInitializer_58_ItemsRepeater()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ItemsRepeater).TypeHandle);
        }

        private void StaticInitializer_60_ItemCollectionTransitionProvider()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ItemCollectionTransitionProvider).TypeHandle);
        }

        private void StaticInitializer_61_ItemsSourceView()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ItemsSourceView).TypeHandle);
        }

        private void StaticInitializer_62_Layout()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.Layout).TypeHandle);
        }

        private void StaticInitializer_64_D031Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D031.D031Page).TypeHandle);
        }

        private void StaticInitializer_65_D031Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D031.D031Model).TypeHandle);
        }

        private void StaticInitializer_66_AddExtensionGroupDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.D035.Controls.AddExtensionGroupDialog).TypeHandle);
        }

        private void StaticInitializer_67_FileRuleListControl()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::DragListControls.Controls.FileRuleListControl).TypeHandle);
        }

        private void StaticInitializer_68_IList()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.IList).TypeHandle);
        }

        private void StaticInitializer_69_D035Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D035.D035Page).TypeHandle);
        }

        private void StaticInitializer_70_D035Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D035.t.D035Model).TypeHandle);
        }

        private void StaticInitializer_71_AddExtensionDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.D036.Controls.AddExtensionDialog).TypeHandle);
        }

        private void StaticInitializer_72_TileListView()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::TileListControl.TileListView).TypeHandle);
        }

        private void StaticInitializer_74_ObservableCollection()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::TileListControl.TileItemData>).TypeHandle);
        }

        private void StaticInitializer_75_Collection()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::TileListControl.TileItemData>).TypeHandle);
        }

        private void StaticInitializer_76_TileItemData()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::TileListControl.TileItemData).TypeHandle);
        }

        private void StaticInitializer_77_CheckState()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::TileListControl.CheckState).TypeHandle);
        }

        private void StaticInitializer_78_TabControl()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::TabBarControl.TabControl).TypeHandle);
        }

        private void StaticInitializer_79_CornerRadius()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.CornerRadius).TypeHandle);
        }

        private void StaticInitializer_81_FontWeight()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Windows.UI.Text.FontWeight).TypeHandle);
        }

        private void StaticInitializer_82_D036Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D036.D036Page).TypeHandle);
        }

        private void StaticInitializer_83_D036Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D036.D036Model).TypeHandle);
        }

        private void StaticInitializer_84_WrapPanel()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CommunityToolkit.WinUI.Controls.WrapPanel).TypeHandle);
        }

        private void StaticInitializer_87_StretchChild()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CommunityToolkit.WinUI.Controls.StretchChild).TypeHandle);
        }

        private void StaticInitializer_88_Interaction()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.Xaml.Interactivity.Interaction).TypeHandle);
        }

        private void StaticInitializer_89_BehaviorCollection()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.Xaml.Interactivity.BehaviorCollection).TypeHandle);
        }

        private void StaticInitializer_91_ContainerWidthSyncBehavior()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Behaviors.ContainerWidthSyncBehavior).TypeHandle);
        }

        private void StaticInitializer_92_Behavior()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.Xaml.Interactivity.Behavior<global::Microsoft.UI.Xaml.FrameworkElement>).TypeHandle);
        }

        private void StaticInitializer_93_Behavior()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.Xaml.Interactivity.Behavior).TypeHandle);
        }

        private void StaticInitializer_94_WidthSyncBehavior()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Behaviors.WidthSyncBehavior).TypeHandle);
        }

        private void StaticInitializer_95_D041Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D041.D041Page).TypeHandle);
        }

        private void StaticInitializer_96_PasswordInputDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D051.Controls.PasswordInputDialog).TypeHandle);
        }

        private void StaticInitializer_97_IconCheckBox()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Controls.IconCheckBox).TypeHandle);
        }

        private void StaticInitializer_100_D051Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D051.D051Page).TypeHandle);
        }

        private void StaticInitializer_101_D051Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D051.D051Model).TypeHandle);
        }

        private void StaticInitializer_102_InsufficientSpaceDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D052.Controls.InsufficientSpaceDialog).TypeHandle);
        }

        private void StaticInitializer_103_D052Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D052.D052Page).TypeHandle);
        }

        private void StaticInitializer_104_D052Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D052.D052Model).TypeHandle);
        }

        private void StaticInitializer_105_InsufficientSpaceDialog()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D053.Controls.InsufficientSpaceDialog).TypeHandle);
        }

        private void StaticInitializer_106_D053Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D053.D053Page).TypeHandle);
        }

        private void StaticInitializer_107_D053Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D053.D053Model).TypeHandle);
        }

        private void StaticInitializer_108_D054Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D054.D054Page).TypeHandle);
        }

        private void StaticInitializer_109_D054Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D054.D054Model).TypeHandle);
        }

        private void StaticInitializer_111_D061Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D061.D061Page).TypeHandle);
        }

        private void StaticInitializer_112_D061Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D061.D061Model).TypeHandle);
        }

        private void StaticInitializer_113_ICommand()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Windows.Input.ICommand).TypeHandle);
        }

        private void StaticInitializer_114_CollectConsentSwitchControl()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::DragListControls.Controls.CollectConsentSwitchControl).TypeHandle);
        }

        private void StaticInitializer_115_D071Page()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D071.D071Page).TypeHandle);
        }

        private void StaticInitializer_116_D071Model()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.Pages.D071.D071Model).TypeHandle);
        }

        private void StaticInitializer_117_AcrylicBrush()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Media.AcrylicBrush).TypeHandle);
        }

        private void StaticInitializer_119_Nullable()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Nullable<double>).TypeHandle);
        }

        private void StaticInitializer_120_TimeSpan()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.TimeSpan).TypeHandle);
        }

        private void StaticInitializer_121_AnimatedIcon()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.AnimatedIcon).TypeHandle);
        }

        private void StaticInitializer_123_IAnimatedVisualSource2()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.IAnimatedVisualSource2).TypeHandle);
        }

        private void StaticInitializer_125_AnimatedAcceptVisualSource()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedAcceptVisualSource).TypeHandle);
        }

        private void StaticInitializer_126_IReadOnlyDictionary()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IReadOnlyDictionary<string, double>).TypeHandle);
        }

        private void StaticInitializer_129_AnimatedChevronDownSmallVisualSource()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedChevronDownSmallVisualSource).TypeHandle);
        }

        private void StaticInitializer_134_SplashWindow()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::CyraTra.App.SplashWindow).TypeHandle);
        }

        private void StaticInitializer_135_TreeViewNode()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.TreeViewNode).TypeHandle);
        }

        private void StaticInitializer_136_IList()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.TreeViewNode>).TypeHandle);
        }
    }
}

#pragma warning restore 1591
