#pragma warning disable 1591

namespace CyraTra.App.SBApp_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private global::Microsoft.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex)
        {
            global::Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
            string typeName = _typeNameTable[typeIndex];
            global::System.Type userType = _typeTable[typeIndex];

            switch (typeIndex)
            {
                case 0:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_0_Color);
                    xamlUserType.AddMemberName("A");
                    xamlUserType.AddMemberName("R");
                    xamlUserType.AddMemberName("G");
                    xamlUserType.AddMemberName("B");
                    xamlType = xamlUserType;
                }
                break;
                case 1:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_1_ValueType);
                    xamlType = xamlUserType;
                }
                break;
                case 2:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 3:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_3_Byte);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 4:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.ResourceDictionary"));
                    xamlUserType.Activator = new Activator(Activate_4_XamlControlsResources);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_4_XamlControlsResources);
                    xamlUserType.DictionaryAdd=(MapAdd_4_XamlControlsResources) ;
                    xamlUserType.AddMemberName("UseCompactResources");
                    xamlType = xamlUserType;
                }
                break;
                case 5:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 6:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 7:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    xamlUserType.Activator = new Activator(Activate_7_DriveMatchConverter);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_7_DriveMatchConverter);
                    xamlUserType.AddMemberName("Invert");
                    xamlUserType.AddMemberName("TargetDrive");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 8:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 9:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_9_Thickness);
                    xamlUserType.AddMemberName("Left");
                    xamlUserType.AddMemberName("Top");
                    xamlUserType.AddMemberName("Right");
                    xamlUserType.AddMemberName("Bottom");
                    xamlType = xamlUserType;
                }
                break;
                case 10:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 11:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_11_CleanTextInputBox);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_11_CleanTextInputBox);
                    xamlUserType.AddMemberName("Text");
                    xamlUserType.AddMemberName("PlaceholderText");
                    xamlUserType.AddMemberName("IsReadOnly");
                    xamlUserType.AddMemberName("MaxLength");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 12:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 13:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 14:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 15:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    xamlUserType.Activator = new Activator(Activate_15_ConfirmDialog);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_15_ConfirmDialog);
                    xamlUserType.AddMemberName("TitleText");
                    xamlUserType.AddMemberName("MessageText");
                    xamlUserType.AddMemberName("SubTitleText");
                    xamlUserType.AddMemberName("SubTitleVisibility");
                    xamlUserType.AddMemberName("OkButtonText");
                    xamlUserType.AddMemberName("CancelButtonText");
                    xamlUserType.AddMemberName("UseLongOkButton");
                    xamlUserType.AddMemberName("OkButtonWidth");
                    xamlUserType.AddMemberName("OkButtonHeight");
                    xamlUserType.AddMemberName("OkButtonFontSize");
                    xamlUserType.AddMemberName("CancelButtonWidth");
                    xamlUserType.AddMemberName("CancelButtonHeight");
                    xamlUserType.AddMemberName("HasBackground");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 16:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 17:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 18:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 19:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_19_CustomModalDialog);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_19_CustomModalDialog);
                    xamlUserType.AddMemberName("Title");
                    xamlUserType.AddMemberName("DialogContent");
                    xamlUserType.AddMemberName("PrimaryButtonText");
                    xamlUserType.AddMemberName("SecondaryButtonText");
                    xamlUserType.AddMemberName("ShowCloseButton");
                    xamlUserType.AddMemberName("IsLightDismissEnabled");
                    xamlUserType.AddMemberName("DialogWidth");
                    xamlUserType.AddMemberName("DialogMaxWidth");
                    xamlUserType.AddMemberName("DialogMaxHeight");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 20:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_20_DonutChart);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_20_DonutChart);
                    xamlUserType.AddMemberName("Slices");
                    xamlUserType.AddMemberName("BackupDate");
                    xamlUserType.AddMemberName("DiskSize");
                    xamlUserType.AddMemberName("DiskSizeUnit");
                    xamlUserType.AddMemberName("UsedSize");
                    xamlUserType.AddMemberName("UsedSizeUnit");
                    xamlUserType.AddMemberName("UsedSizePercent");
                    xamlUserType.AddMemberName("BackupMaxSizeRatio");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 21:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Double>"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_21_ObservableCollection);
                    xamlUserType.CollectionAdd=(VectorAdd_21_ObservableCollection) ;
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 22:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    xamlUserType.Activator = new Activator(Activate_22_Collection);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_22_Collection);
                    xamlUserType.CollectionAdd=(VectorAdd_22_Collection) ;
                    xamlType = xamlUserType;
                }
                break;
                case 23:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Button"));
                    xamlUserType.Activator = new Activator(Activate_23_DropDownButton);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_23_DropDownButton);
                    xamlType = xamlUserType;
                }
                break;
                case 24:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 25:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_25_DriveSelector);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_25_DriveSelector);
                    xamlUserType.AddMemberName("Drives");
                    xamlUserType.AddMemberName("SelectedDrive");
                    xamlUserType.AddMemberName("ButtonMargin");
                    xamlUserType.AddMemberName("MenuItemWidth");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 26:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<String>"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_26_ObservableCollection);
                    xamlUserType.CollectionAdd=(VectorAdd_26_ObservableCollection) ;
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 27:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    xamlUserType.Activator = new Activator(Activate_27_Collection);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_27_Collection);
                    xamlUserType.CollectionAdd=(VectorAdd_27_Collection) ;
                    xamlType = xamlUserType;
                }
                break;
                case 28:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 29:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_29_NumericSelector);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_29_NumericSelector);
                    xamlUserType.AddMemberName("SelectedValue");
                    xamlUserType.AddMemberName("ValueRange");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 30:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, null);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_30_IEnumerable);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 31:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    xamlUserType.Activator = new Activator(Activate_31_OkDialog);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_31_OkDialog);
                    xamlUserType.AddMemberName("TitleText");
                    xamlUserType.AddMemberName("MessageText");
                    xamlUserType.AddMemberName("SubTitleText");
                    xamlUserType.AddMemberName("SubTitleVisibility");
                    xamlUserType.AddMemberName("OkButtonText");
                    xamlUserType.AddMemberName("CancelButtonText");
                    xamlUserType.AddMemberName("HasBackground");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 32:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 33:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 34:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_34_PasswordInputBox);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_34_PasswordInputBox);
                    xamlUserType.AddMemberName("Password");
                    xamlUserType.AddMemberName("IsPasswordReadOnly");
                    xamlUserType.AddMemberName("PlaceholderText");
                    xamlUserType.AddMemberName("MaxLength");
                    xamlUserType.AddMemberName("IsPasswordVisible");
                    xamlUserType.AddMemberName("InputForeground");
                    xamlUserType.AddMemberName("PlaceholderForeground");
                    xamlUserType.AddMemberName("EyeIconForeground");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 35:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 36:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_36_PrioritySelector);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_36_PrioritySelector);
                    xamlUserType.AddMemberName("SelectedPriority");
                    xamlUserType.AddMemberName("SelectedPriorityText");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 37:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_37_PriorityType);
                    xamlUserType.AddEnumValue("Auto", global::CyraTra.App.Controls.PriorityType.Auto);
                    xamlUserType.AddEnumValue("Highest", global::CyraTra.App.Controls.PriorityType.Highest);
                    xamlUserType.AddEnumValue("Excluded", global::CyraTra.App.Controls.PriorityType.Excluded);
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 38:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_38_Enum);
                    xamlType = xamlUserType;
                }
                break;
                case 39:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_39_TextInputBoxControl);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_39_TextInputBoxControl);
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 40:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    xamlUserType.Activator = new Activator(Activate_40_ThreeChoiceDialog);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_40_ThreeChoiceDialog);
                    xamlUserType.AddMemberName("TitleText");
                    xamlUserType.AddMemberName("MessageText");
                    xamlUserType.AddMemberName("SubTitleText");
                    xamlUserType.AddMemberName("SubTitleVisibility");
                    xamlUserType.AddMemberName("PrimaryButtonText");
                    xamlUserType.AddMemberName("SecondaryButtonText");
                    xamlUserType.AddMemberName("CancelButtonText");
                    xamlUserType.AddMemberName("HasBackground");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 41:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_41_MainWindow);
                    xamlUserType.AddMemberName("NavigationFrame");
                    xamlUserType.AddMemberName("OpenHelpCommand");
                    xamlUserType.AddMemberName("OpenSettingCommand");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 42:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 43:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 44:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, null);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_44_IAsyncRelayCommand);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 45:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, null);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_45_IRelayCommand);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 46:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_46_D000Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_46_D000Page);
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 47:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 48:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_48_D001Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_48_D001Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 49:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_49_D001Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 50:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_50_ObservableObject);
                    xamlType = xamlUserType;
                }
                break;
                case 51:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_51_D002Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_51_D002Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 52:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_52_D002Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 53:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_53_D021Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_53_D021Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.AddMemberName("CurrentPassword");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 54:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_54_D021Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 55:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_55_D022Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_55_D022Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.AddMemberName("CurrentPassword");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 56:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_56_D022Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 57:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    xamlUserType.Activator = new Activator(Activate_57_PasswordChangeDialog);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_57_PasswordChangeDialog);
                    xamlUserType.AddMemberName("OkButtonText");
                    xamlUserType.AddMemberName("CancelButtonText");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 58:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.FrameworkElement"));
                    xamlUserType.Activator = new Activator(Activate_58_ItemsRepeater);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_58_ItemsRepeater);
                    xamlUserType.SetContentPropertyName("Microsoft.UI.Xaml.Controls.ItemsRepeater.ItemTemplate");
                    xamlUserType.AddMemberName("ItemTemplate");
                    xamlUserType.AddMemberName("ItemsSource");
                    xamlUserType.AddMemberName("Background");
                    xamlUserType.AddMemberName("HorizontalCacheLength");
                    xamlUserType.AddMemberName("ItemTransitionProvider");
                    xamlUserType.AddMemberName("ItemsSourceView");
                    xamlUserType.AddMemberName("Layout");
                    xamlUserType.AddMemberName("VerticalCacheLength");
                    xamlType = xamlUserType;
                }
                break;
                case 59:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 60:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_60_ItemCollectionTransitionProvider);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 61:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_61_ItemsSourceView);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 62:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_62_Layout);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 63:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 64:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_64_D031Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_64_D031Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 65:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_65_D031Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 66:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    xamlUserType.Activator = new Activator(Activate_66_AddExtensionGroupDialog);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_66_AddExtensionGroupDialog);
                    xamlUserType.AddMemberName("OkButtonText");
                    xamlUserType.AddMemberName("CancelButtonText");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 67:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_67_FileRuleListControl);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_67_FileRuleListControl);
                    xamlUserType.AddMemberName("ItemsSource");
                    xamlType = xamlUserType;
                }
                break;
                case 68:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, null);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_68_IList);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 69:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_69_D035Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_69_D035Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 70:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_70_D035Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 71:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    xamlUserType.Activator = new Activator(Activate_71_AddExtensionDialog);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_71_AddExtensionDialog);
                    xamlUserType.AddMemberName("OkButtonText");
                    xamlUserType.AddMemberName("CancelButtonText");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 72:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    xamlUserType.Activator = new Activator(Activate_72_TileListView);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_72_TileListView);
                    xamlUserType.AddMemberName("AddButtonText");
                    xamlUserType.AddMemberName("AutoSort");
                    xamlUserType.AddMemberName("ItemHeight");
                    xamlUserType.AddMemberName("ItemWidth");
                    xamlUserType.AddMemberName("ItemsSource");
                    xamlUserType.AddMemberName("ItemForeground");
                    xamlUserType.AddMemberName("ItemNormalColor");
                    xamlUserType.AddMemberName("ItemPointerOverColor");
                    xamlUserType.AddMemberName("ItemPressedColor");
                    xamlUserType.AddMemberName("DeleteNormalColor");
                    xamlUserType.AddMemberName("DeletePointerOverColor");
                    xamlUserType.AddMemberName("DeletePressedColor");
                    xamlUserType.AddMemberName("AddButtonNormalColor");
                    xamlUserType.AddMemberName("AddButtonPointerOverColor");
                    xamlUserType.AddMemberName("AddButtonPressedColor");
                    xamlUserType.AddMemberName("ColumnLeftMargin");
                    xamlType = xamlUserType;
                }
                break;
                case 73:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 74:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<TileListControl.TileItemData>"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_74_ObservableCollection);
                    xamlUserType.CollectionAdd=(VectorAdd_74_ObservableCollection) ;
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 75:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    xamlUserType.Activator = new Activator(Activate_75_Collection);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_75_Collection);
                    xamlUserType.CollectionAdd=(VectorAdd_75_Collection) ;
                    xamlType = xamlUserType;
                }
                break;
                case 76:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    xamlUserType.Activator = new Activator(Activate_76_TileItemData);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_76_TileItemData);
                    xamlUserType.AddMemberName("Text");
                    xamlUserType.AddMemberName("CheckState");
                    xamlUserType.AddMemberName("Removable");
                    xamlType = xamlUserType;
                }
                break;
                case 77:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_77_CheckState);
                    xamlUserType.AddEnumValue("Unchecked", global::TileListControl.CheckState.Unchecked);
                    xamlUserType.AddEnumValue("Checked", global::TileListControl.CheckState.Checked);
                    xamlType = xamlUserType;
                }
                break;
                case 78:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    xamlUserType.Activator = new Activator(Activate_78_TabControl);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_78_TabControl);
                    xamlUserType.AddMemberName("ItemsSource");
                    xamlUserType.AddMemberName("SelectedIndex");
                    xamlUserType.AddMemberName("TabCornerRadius");
                    xamlUserType.AddMemberName("TabFontFamily");
                    xamlUserType.AddMemberName("TabFontSize");
                    xamlUserType.AddMemberName("TabFontWeight");
                    xamlUserType.AddMemberName("TabTextMargin");
                    xamlUserType.AddMemberName("TabSpacing");
                    xamlUserType.AddMemberName("TabNormalBackground");
                    xamlUserType.AddMemberName("TabHoverBackground");
                    xamlUserType.AddMemberName("TabSelectedBackground");
                    xamlUserType.AddMemberName("TabNormalForeground");
                    xamlUserType.AddMemberName("TabHoverForeground");
                    xamlUserType.AddMemberName("TabSelectedForeground");
                    xamlUserType.AddMemberName("ArrowNormalColor");
                    xamlUserType.AddMemberName("ArrowHoverColor");
                    xamlUserType.AddMemberName("ArrowPressedColor");
                    xamlType = xamlUserType;
                }
                break;
                case 79:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_79_CornerRadius);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 80:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 81:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_81_FontWeight);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 82:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_82_D036Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_82_D036Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 83:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_83_D036Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 84:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Panel"));
                    xamlUserType.Activator = new Activator(Activate_84_WrapPanel);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_84_WrapPanel);
                    xamlUserType.AddMemberName("HorizontalSpacing");
                    xamlUserType.AddMemberName("VerticalSpacing");
                    xamlUserType.AddMemberName("Orientation");
                    xamlUserType.AddMemberName("Padding");
                    xamlUserType.AddMemberName("StretchChild");
                    xamlType = xamlUserType;
                }
                break;
                case 85:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 86:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 87:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_87_StretchChild);
                    xamlUserType.AddEnumValue("None", global::CommunityToolkit.WinUI.Controls.StretchChild.None);
                    xamlUserType.AddEnumValue("Last", global::CommunityToolkit.WinUI.Controls.StretchChild.Last);
                    xamlType = xamlUserType;
                }
                break;
                case 88:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_88_Interaction);
                    xamlUserType.AddMemberName("Behaviors");
                    xamlType = xamlUserType;
                }
                break;
                case 89:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObjectCollection"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_89_BehaviorCollection);
                    xamlUserType.CollectionAdd=(VectorAdd_89_BehaviorCollection) ;
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 90:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 91:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.Xaml.Interactivity.Behavior`1<Microsoft.UI.Xaml.FrameworkElement>"));
                    xamlUserType.Activator = new Activator(Activate_91_ContainerWidthSyncBehavior);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_91_ContainerWidthSyncBehavior);
                    xamlUserType.AddMemberName("MinWidth");
                    xamlUserType.AddMemberName("Count");
                    xamlUserType.AddMemberName("TargetElementName");
                    xamlUserType.AddMemberName("WrapPanelBreak");
                    xamlUserType.AddMemberName("Offset");
                    xamlUserType.AddMemberName("MaxWidth");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 92:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.Xaml.Interactivity.Behavior"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_92_Behavior);
                    xamlUserType.AddMemberName("AssociatedObject");
                    xamlType = xamlUserType;
                }
                break;
                case 93:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_93_Behavior);
                    xamlType = xamlUserType;
                }
                break;
                case 94:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.Xaml.Interactivity.Behavior`1<Microsoft.UI.Xaml.FrameworkElement>"));
                    xamlUserType.Activator = new Activator(Activate_94_WidthSyncBehavior);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_94_WidthSyncBehavior);
                    xamlUserType.AddMemberName("Ratio");
                    xamlUserType.AddMemberName("TargetElementName");
                    xamlUserType.AddMemberName("Offset");
                    xamlUserType.AddMemberName("MinWidth");
                    xamlUserType.AddMemberName("MaxWidth");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 95:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_95_D041Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_95_D041Page);
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 96:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_96_PasswordInputDialog);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_96_PasswordInputDialog);
                    xamlUserType.AddMemberName("Password");
                    xamlUserType.AddMemberName("SelectedQuestion");
                    xamlUserType.AddMemberName("Answer");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 97:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.CheckBox"));
                    xamlUserType.Activator = new Activator(Activate_97_IconCheckBox);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_97_IconCheckBox);
                    xamlUserType.AddMemberName("IconImage");
                    xamlUserType.AddMemberName("IconImageWidth");
                    xamlUserType.AddMemberName("IconImageHeight");
                    xamlUserType.AddMemberName("OverlayIconVisibility");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 98:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 99:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 100:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_100_D051Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_100_D051Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 101:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_101_D051Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 102:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_102_InsufficientSpaceDialog);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_102_InsufficientSpaceDialog);
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 103:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_103_D052Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_103_D052Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 104:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_104_D052Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 105:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_105_InsufficientSpaceDialog);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_105_InsufficientSpaceDialog);
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 106:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_106_D053Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_106_D053Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 107:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_107_D053Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 108:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_108_D054Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_108_D054Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 109:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_109_D054Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 110:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 111:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_111_D061Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_111_D061Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.AddMemberName("DeleteAllHistoryCommand");
                    xamlUserType.AddMemberName("DeleteOneHistoryCommand");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 112:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_112_D061Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 113:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, null);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_113_ICommand);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 114:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = new Activator(Activate_114_CollectConsentSwitchControl);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_114_CollectConsentSwitchControl);
                    xamlUserType.AddMemberName("IsActive");
                    xamlType = xamlUserType;
                }
                break;
                case 115:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = new Activator(Activate_115_D071Page);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_115_D071Page);
                    xamlUserType.AddMemberName("Model");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 116:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_116_D071Model);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 117:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Media.XamlCompositionBrushBase"));
                    xamlUserType.Activator = new Activator(Activate_117_AcrylicBrush);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_117_AcrylicBrush);
                    xamlUserType.AddMemberName("TintColor");
                    xamlUserType.AddMemberName("TintOpacity");
                    xamlUserType.AddMemberName("AlwaysUseFallback");
                    xamlUserType.AddMemberName("TintLuminosityOpacity");
                    xamlUserType.AddMemberName("TintTransitionDuration");
                    xamlType = xamlUserType;
                }
                break;
                case 118:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 119:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    xamlUserType.SetBoxedType(GetXamlTypeByName("Double"));
                    xamlUserType.BoxInstance=(xamlUserType.BoxType<double>) ;
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_119_Nullable);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 120:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_120_TimeSpan);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 121:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.IconElement"));
                    xamlUserType.Activator = new Activator(Activate_121_AnimatedIcon);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_121_AnimatedIcon);
                    xamlUserType.SetContentPropertyName("Microsoft.UI.Xaml.Controls.AnimatedIcon.Source");
                    xamlUserType.AddMemberName("Source");
                    xamlUserType.AddMemberName("FallbackIconSource");
                    xamlUserType.AddMemberName("MirroredWhenRightToLeft");
                    xamlUserType.AddMemberName("State");
                    xamlType = xamlUserType;
                }
                break;
                case 122:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 123:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, null);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_123_IAnimatedVisualSource2);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 124:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 125:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    xamlUserType.Activator = new Activator(Activate_125_AnimatedAcceptVisualSource);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_125_AnimatedAcceptVisualSource);
                    xamlUserType.AddMemberName("Markers");
                    xamlType = xamlUserType;
                }
                break;
                case 126:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, null);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_126_IReadOnlyDictionary);
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
                case 127:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 128:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 129:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    xamlUserType.Activator = new Activator(Activate_129_AnimatedChevronDownSmallVisualSource);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_129_AnimatedChevronDownSmallVisualSource);
                    xamlUserType.AddMemberName("Markers");
                    xamlType = xamlUserType;
                }
                break;
                case 130:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 131:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 132:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 133:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
                case 134:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_134_SplashWindow);
                    xamlUserType.AddMemberName("NavigationFrame");
                    xamlUserType.SetIsLocalType();
                    xamlType = xamlUserType;
                }
                break;
                case 135:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    xamlUserType.Activator = new Activator(Activate_135_TreeViewNode);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_135_TreeViewNode);
                    xamlUserType.AddMemberName("Children");
                    xamlUserType.AddMemberName("Content");
                    xamlUserType.AddMemberName("Depth");
                    xamlUserType.AddMemberName("HasChildren");
                    xamlUserType.AddMemberName("HasUnrealizedChildren");
                    xamlUserType.AddMemberName("IsExpanded");
                    xamlUserType.AddMemberName("Parent");
                    xamlUserType.SetIsBindable();
                    xamlType = xamlUserType;
                }
                break;
                case 136:
                {
                    var xamlUserType = new XamlUserType(this, typeName, userType, null);
                    xamlUserType.StaticInitializer = new StaticInitializer(StaticInitializer_136_IList);
                    xamlUserType.CollectionAdd=(VectorAdd_136_IList) ;
                    xamlUserType.SetIsReturnTypeStub();
                    xamlType = xamlUserType;
                }
                break;
            }
            return xamlType;
        }
    }
}
#pragma warning restore 1591
