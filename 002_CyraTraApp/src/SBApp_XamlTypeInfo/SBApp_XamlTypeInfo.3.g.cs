#pragma warning disable 1591

namespace CyraTra.App.SBApp_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private global::Microsoft.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember xamlMember = null;
            switch (longMemberName)
            {
            case @"Windows.UI.Color.A":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Windows.UI.Color");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "A", @"Byte");
                xamlMember.Getter = new Getter(get_0_Color_A);
                xamlMember.Setter = new Setter(set_0_Color_A);
                break;
            case @"Windows.UI.Color.R":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Windows.UI.Color");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "R", @"Byte");
                xamlMember.Getter = new Getter(get_1_Color_R);
                xamlMember.Setter = new Setter(set_1_Color_R);
                break;
            case @"Windows.UI.Color.G":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Windows.UI.Color");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "G", @"Byte");
                xamlMember.Getter = new Getter(get_2_Color_G);
                xamlMember.Setter = new Setter(set_2_Color_G);
                break;
            case @"Windows.UI.Color.B":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Windows.UI.Color");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "B", @"Byte");
                xamlMember.Getter = new Getter(get_3_Color_B);
                xamlMember.Setter = new Setter(set_3_Color_B);
                break;
            case @"Microsoft.UI.Xaml.Controls.XamlControlsResources.UseCompactResources":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.XamlControlsResources");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "UseCompactResources", @"Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_4_XamlControlsResources_UseCompactResources);
                xamlMember.Setter = new Setter(set_4_XamlControlsResources_UseCompactResources);
                break;
            case @"CyraTra.App.Converters.DriveMatchConverter.Invert":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Converters.DriveMatchConverter");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Invert", @"Boolean");
                xamlMember.Getter = new Getter(get_5_DriveMatchConverter_Invert);
                xamlMember.Setter = new Setter(set_5_DriveMatchConverter_Invert);
                break;
            case @"CyraTra.App.Converters.DriveMatchConverter.TargetDrive":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Converters.DriveMatchConverter");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TargetDrive", @"String");
                xamlMember.Getter = new Getter(get_6_DriveMatchConverter_TargetDrive);
                xamlMember.Setter = new Setter(set_6_DriveMatchConverter_TargetDrive);
                break;
            case @"Microsoft.UI.Xaml.Thickness.Left":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Thickness");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Left", @"Double");
                xamlMember.Getter = new Getter(get_7_Thickness_Left);
                xamlMember.Setter = new Setter(set_7_Thickness_Left);
                break;
            case @"Microsoft.UI.Xaml.Thickness.Top":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Thickness");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Top", @"Double");
                xamlMember.Getter = new Getter(get_8_Thickness_Top);
                xamlMember.Setter = new Setter(set_8_Thickness_Top);
                break;
            case @"Microsoft.UI.Xaml.Thickness.Right":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Thickness");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Right", @"Double");
                xamlMember.Getter = new Getter(get_9_Thickness_Right);
                xamlMember.Setter = new Setter(set_9_Thickness_Right);
                break;
            case @"Microsoft.UI.Xaml.Thickness.Bottom":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Thickness");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Bottom", @"Double");
                xamlMember.Getter = new Getter(get_10_Thickness_Bottom);
                xamlMember.Setter = new Setter(set_10_Thickness_Bottom);
                break;
            case @"CyraTra.App.Controls.CleanTextInputBox.Text":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CleanTextInputBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Text", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_11_CleanTextInputBox_Text);
                xamlMember.Setter = new Setter(set_11_CleanTextInputBox_Text);
                break;
            case @"CyraTra.App.Controls.CleanTextInputBox.PlaceholderText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CleanTextInputBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "PlaceholderText", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_12_CleanTextInputBox_PlaceholderText);
                xamlMember.Setter = new Setter(set_12_CleanTextInputBox_PlaceholderText);
                break;
            case @"CyraTra.App.Controls.CleanTextInputBox.IsReadOnly":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CleanTextInputBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "IsReadOnly", @"Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_13_CleanTextInputBox_IsReadOnly);
                xamlMember.Setter = new Setter(set_13_CleanTextInputBox_IsReadOnly);
                break;
            case @"CyraTra.App.Controls.CleanTextInputBox.MaxLength":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CleanTextInputBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "MaxLength", @"Int32");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_14_CleanTextInputBox_MaxLength);
                xamlMember.Setter = new Setter(set_14_CleanTextInputBox_MaxLength);
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.TitleText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TitleText", @"String");
                xamlMember.Getter = new Getter(get_15_ConfirmDialog_TitleText);
                xamlMember.Setter = new Setter(set_15_ConfirmDialog_TitleText);
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.MessageText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "MessageText", @"String");
                xamlMember.Getter = new Getter(get_16_ConfirmDialog_MessageText);
                xamlMember.Setter = new Setter(set_16_ConfirmDialog_MessageText);
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.SubTitleText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SubTitleText", @"String");
                xamlMember.Getter = new Getter(get_17_ConfirmDialog_SubTitleText);
                xamlMember.Setter = new Setter(set_17_ConfirmDialog_SubTitleText);
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.SubTitleVisibility":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SubTitleVisibility", @"Microsoft.UI.Xaml.Visibility");
                xamlMember.Getter = new Getter(get_18_ConfirmDialog_SubTitleVisibility);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.OkButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "OkButtonText", @"String");
                xamlMember.Getter = new Getter(get_19_ConfirmDialog_OkButtonText);
                xamlMember.Setter = new Setter(set_19_ConfirmDialog_OkButtonText);
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.CancelButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "CancelButtonText", @"String");
                xamlMember.Getter = new Getter(get_20_ConfirmDialog_CancelButtonText);
                xamlMember.Setter = new Setter(set_20_ConfirmDialog_CancelButtonText);
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.UseLongOkButton":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "UseLongOkButton", @"Boolean");
                xamlMember.Getter = new Getter(get_21_ConfirmDialog_UseLongOkButton);
                xamlMember.Setter = new Setter(set_21_ConfirmDialog_UseLongOkButton);
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.OkButtonWidth":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "OkButtonWidth", @"Double");
                xamlMember.Getter = new Getter(get_22_ConfirmDialog_OkButtonWidth);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.OkButtonHeight":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "OkButtonHeight", @"Double");
                xamlMember.Getter = new Getter(get_23_ConfirmDialog_OkButtonHeight);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.OkButtonFontSize":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "OkButtonFontSize", @"Double");
                xamlMember.Getter = new Getter(get_24_ConfirmDialog_OkButtonFontSize);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.CancelButtonWidth":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "CancelButtonWidth", @"Double");
                xamlMember.Getter = new Getter(get_25_ConfirmDialog_CancelButtonWidth);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.CancelButtonHeight":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "CancelButtonHeight", @"Double");
                xamlMember.Getter = new Getter(get_26_ConfirmDialog_CancelButtonHeight);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Controls.ConfirmDialog.HasBackground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ConfirmDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "HasBackground", @"Boolean");
                xamlMember.Getter = new Getter(get_27_ConfirmDialog_HasBackground);
                xamlMember.Setter = new Setter(set_27_ConfirmDialog_HasBackground);
                break;
            case @"CyraTra.App.Controls.CustomModalDialog.Title":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CustomModalDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Title", @"String");
                xamlMember.Getter = new Getter(get_28_CustomModalDialog_Title);
                xamlMember.Setter = new Setter(set_28_CustomModalDialog_Title);
                break;
            case @"CyraTra.App.Controls.CustomModalDialog.DialogContent":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CustomModalDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "DialogContent", @"Object");
                xamlMember.Getter = new Getter(get_29_CustomModalDialog_DialogContent);
                xamlMember.Setter = new Setter(set_29_CustomModalDialog_DialogContent);
                break;
            case @"CyraTra.App.Controls.CustomModalDialog.PrimaryButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CustomModalDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "PrimaryButtonText", @"String");
                xamlMember.Getter = new Getter(get_30_CustomModalDialog_PrimaryButtonText);
                xamlMember.Setter = new Setter(set_30_CustomModalDialog_PrimaryButtonText);
                break;
            case @"CyraTra.App.Controls.CustomModalDialog.SecondaryButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CustomModalDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SecondaryButtonText", @"String");
                xamlMember.Getter = new Getter(get_31_CustomModalDialog_SecondaryButtonText);
                xamlMember.Setter = new Setter(set_31_CustomModalDialog_SecondaryButtonText);
                break;
            case @"CyraTra.App.Controls.CustomModalDialog.ShowCloseButton":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CustomModalDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ShowCloseButton", @"Boolean");
                xamlMember.Getter = new Getter(get_32_CustomModalDialog_ShowCloseButton);
                xamlMember.Setter = new Setter(set_32_CustomModalDialog_ShowCloseButton);
                break;
            case @"CyraTra.App.Controls.CustomModalDialog.IsLightDismissEnabled":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CustomModalDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "IsLightDismissEnabled", @"Boolean");
                xamlMember.Getter = new Getter(get_33_CustomModalDialog_IsLightDismissEnabled);
                xamlMember.Setter = new Setter(set_33_CustomModalDialog_IsLightDismissEnabled);
                break;
            case @"CyraTra.App.Controls.CustomModalDialog.DialogWidth":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CustomModalDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "DialogWidth", @"Double");
                xamlMember.Getter = new Getter(get_34_CustomModalDialog_DialogWidth);
                xamlMember.Setter = new Setter(set_34_CustomModalDialog_DialogWidth);
                break;
            case @"CyraTra.App.Controls.CustomModalDialog.DialogMaxWidth":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CustomModalDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "DialogMaxWidth", @"Double");
                xamlMember.Getter = new Getter(get_35_CustomModalDialog_DialogMaxWidth);
                xamlMember.Setter = new Setter(set_35_CustomModalDialog_DialogMaxWidth);
                break;
            case @"CyraTra.App.Controls.CustomModalDialog.DialogMaxHeight":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.CustomModalDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "DialogMaxHeight", @"Double");
                xamlMember.Getter = new Getter(get_36_CustomModalDialog_DialogMaxHeight);
                xamlMember.Setter = new Setter(set_36_CustomModalDialog_DialogMaxHeight);
                break;
            case @"CyraTra.App.Controls.DonutChart.Slices":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.DonutChart");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Slices", @"System.Collections.ObjectModel.ObservableCollection`1<Double>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_37_DonutChart_Slices);
                xamlMember.Setter = new Setter(set_37_DonutChart_Slices);
                break;
            case @"CyraTra.App.Controls.DonutChart.BackupDate":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.DonutChart");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "BackupDate", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_38_DonutChart_BackupDate);
                xamlMember.Setter = new Setter(set_38_DonutChart_BackupDate);
                break;
            case @"CyraTra.App.Controls.DonutChart.DiskSize":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.DonutChart");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "DiskSize", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_39_DonutChart_DiskSize);
                xamlMember.Setter = new Setter(set_39_DonutChart_DiskSize);
                break;
            case @"CyraTra.App.Controls.DonutChart.DiskSizeUnit":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.DonutChart");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "DiskSizeUnit", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_40_DonutChart_DiskSizeUnit);
                xamlMember.Setter = new Setter(set_40_DonutChart_DiskSizeUnit);
                break;
            case @"CyraTra.App.Controls.DonutChart.UsedSize":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.DonutChart");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "UsedSize", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_41_DonutChart_UsedSize);
                xamlMember.Setter = new Setter(set_41_DonutChart_UsedSize);
                break;
            case @"CyraTra.App.Controls.DonutChart.UsedSizeUnit":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.DonutChart");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "UsedSizeUnit", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_42_DonutChart_UsedSizeUnit);
                xamlMember.Setter = new Setter(set_42_DonutChart_UsedSizeUnit);
                break;
            case @"CyraTra.App.Controls.DonutChart.UsedSizePercent":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.DonutChart");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "UsedSizePercent", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_43_DonutChart_UsedSizePercent);
                xamlMember.Setter = new Setter(set_43_DonutChart_UsedSizePercent);
                break;
            case @"CyraTra.App.Controls.DonutChart.BackupMaxSizeRatio":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.DonutChart");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "BackupMaxSizeRatio", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_44_DonutChart_BackupMaxSizeRatio);
                xamlMember.Setter = new Setter(set_44_DonutChart_BackupMaxSizeRatio);
                break;
            case @"CyraTra.App.Controls.DriveSelector.Drives":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.DriveSelector");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Drives", @"System.Collections.ObjectModel.ObservableCollection`1<String>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_45_DriveSelector_Drives);
                xamlMember.Setter = new Setter(set_45_DriveSelector_Drives);
                break;
            case @"CyraTra.App.Controls.DriveSelector.SelectedDrive":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.DriveSelector");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SelectedDrive", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_46_DriveSelector_SelectedDrive);
                xamlMember.Setter = new Setter(set_46_DriveSelector_SelectedDrive);
                break;
            case @"CyraTra.App.Controls.DriveSelector.ButtonMargin":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.DriveSelector");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ButtonMargin", @"Microsoft.UI.Xaml.Thickness");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_47_DriveSelector_ButtonMargin);
                xamlMember.Setter = new Setter(set_47_DriveSelector_ButtonMargin);
                break;
            case @"CyraTra.App.Controls.DriveSelector.MenuItemWidth":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.DriveSelector");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "MenuItemWidth", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_48_DriveSelector_MenuItemWidth);
                xamlMember.Setter = new Setter(set_48_DriveSelector_MenuItemWidth);
                break;
            case @"CyraTra.App.Controls.NumericSelector.SelectedValue":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.NumericSelector");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SelectedValue", @"Int32");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_49_NumericSelector_SelectedValue);
                xamlMember.Setter = new Setter(set_49_NumericSelector_SelectedValue);
                break;
            case @"CyraTra.App.Controls.NumericSelector.ValueRange":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.NumericSelector");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ValueRange", @"System.Collections.Generic.IEnumerable`1<Int32>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_50_NumericSelector_ValueRange);
                xamlMember.Setter = new Setter(set_50_NumericSelector_ValueRange);
                break;
            case @"CyraTra.App.Controls.OkDialog.TitleText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.OkDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TitleText", @"String");
                xamlMember.Getter = new Getter(get_51_OkDialog_TitleText);
                xamlMember.Setter = new Setter(set_51_OkDialog_TitleText);
                break;
            case @"CyraTra.App.Controls.OkDialog.MessageText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.OkDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "MessageText", @"String");
                xamlMember.Getter = new Getter(get_52_OkDialog_MessageText);
                xamlMember.Setter = new Setter(set_52_OkDialog_MessageText);
                break;
            case @"CyraTra.App.Controls.OkDialog.SubTitleText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.OkDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SubTitleText", @"String");
                xamlMember.Getter = new Getter(get_53_OkDialog_SubTitleText);
                xamlMember.Setter = new Setter(set_53_OkDialog_SubTitleText);
                break;
            case @"CyraTra.App.Controls.OkDialog.SubTitleVisibility":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.OkDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SubTitleVisibility", @"Microsoft.UI.Xaml.Visibility");
                xamlMember.Getter = new Getter(get_54_OkDialog_SubTitleVisibility);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Controls.OkDialog.OkButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.OkDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "OkButtonText", @"String");
                xamlMember.Getter = new Getter(get_55_OkDialog_OkButtonText);
                xamlMember.Setter = new Setter(set_55_OkDialog_OkButtonText);
                break;
            case @"CyraTra.App.Controls.OkDialog.CancelButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.OkDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "CancelButtonText", @"String");
                xamlMember.Getter = new Getter(get_56_OkDialog_CancelButtonText);
                xamlMember.Setter = new Setter(set_56_OkDialog_CancelButtonText);
                break;
            case @"CyraTra.App.Controls.OkDialog.HasBackground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.OkDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "HasBackground", @"Boolean");
                xamlMember.Getter = new Getter(get_57_OkDialog_HasBackground);
                xamlMember.Setter = new Setter(set_57_OkDialog_HasBackground);
                break;
            case @"CyraTra.App.Controls.PasswordInputBox.Password":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.PasswordInputBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Password", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_58_PasswordInputBox_Password);
                xamlMember.Setter = new Setter(set_58_PasswordInputBox_Password);
                break;
            case @"CyraTra.App.Controls.PasswordInputBox.IsPasswordReadOnly":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.PasswordInputBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "IsPasswordReadOnly", @"Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_59_PasswordInputBox_IsPasswordReadOnly);
                xamlMember.Setter = new Setter(set_59_PasswordInputBox_IsPasswordReadOnly);
                break;
            case @"CyraTra.App.Controls.PasswordInputBox.PlaceholderText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.PasswordInputBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "PlaceholderText", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_60_PasswordInputBox_PlaceholderText);
                xamlMember.Setter = new Setter(set_60_PasswordInputBox_PlaceholderText);
                break;
            case @"CyraTra.App.Controls.PasswordInputBox.MaxLength":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.PasswordInputBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "MaxLength", @"Int32");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_61_PasswordInputBox_MaxLength);
                xamlMember.Setter = new Setter(set_61_PasswordInputBox_MaxLength);
                break;
            case @"CyraTra.App.Controls.PasswordInputBox.IsPasswordVisible":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.PasswordInputBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "IsPasswordVisible", @"Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_62_PasswordInputBox_IsPasswordVisible);
                xamlMember.Setter = new Setter(set_62_PasswordInputBox_IsPasswordVisible);
                break;
            case @"CyraTra.App.Controls.PasswordInputBox.InputForeground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.PasswordInputBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "InputForeground", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_63_PasswordInputBox_InputForeground);
                xamlMember.Setter = new Setter(set_63_PasswordInputBox_InputForeground);
                break;
            case @"CyraTra.App.Controls.PasswordInputBox.PlaceholderForeground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.PasswordInputBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "PlaceholderForeground", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_64_PasswordInputBox_PlaceholderForeground);
                xamlMember.Setter = new Setter(set_64_PasswordInputBox_PlaceholderForeground);
                break;
            case @"CyraTra.App.Controls.PasswordInputBox.EyeIconForeground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.PasswordInputBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "EyeIconForeground", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_65_PasswordInputBox_EyeIconForeground);
                xamlMember.Setter = new Setter(set_65_PasswordInputBox_EyeIconForeground);
                break;
            case @"CyraTra.App.Controls.PrioritySelector.SelectedPriority":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.PrioritySelector");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SelectedPriority", @"CyraTra.App.Controls.PriorityType");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_66_PrioritySelector_SelectedPriority);
                xamlMember.Setter = new Setter(set_66_PrioritySelector_SelectedPriority);
                break;
            case @"CyraTra.App.Controls.PrioritySelector.SelectedPriorityText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.PrioritySelector");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SelectedPriorityText", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_67_PrioritySelector_SelectedPriorityText);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Controls.ThreeChoiceDialog.TitleText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ThreeChoiceDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TitleText", @"String");
                xamlMember.Getter = new Getter(get_68_ThreeChoiceDialog_TitleText);
                xamlMember.Setter = new Setter(set_68_ThreeChoiceDialog_TitleText);
                break;
            case @"CyraTra.App.Controls.ThreeChoiceDialog.MessageText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ThreeChoiceDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "MessageText", @"String");
                xamlMember.Getter = new Getter(get_69_ThreeChoiceDialog_MessageText);
                xamlMember.Setter = new Setter(set_69_ThreeChoiceDialog_MessageText);
                break;
            case @"CyraTra.App.Controls.ThreeChoiceDialog.SubTitleText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ThreeChoiceDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SubTitleText", @"String");
                xamlMember.Getter = new Getter(get_70_ThreeChoiceDialog_SubTitleText);
                xamlMember.Setter = new Setter(set_70_ThreeChoiceDialog_SubTitleText);
                break;
            case @"CyraTra.App.Controls.ThreeChoiceDialog.SubTitleVisibility":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ThreeChoiceDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SubTitleVisibility", @"Microsoft.UI.Xaml.Visibility");
                xamlMember.Getter = new Getter(get_71_ThreeChoiceDialog_SubTitleVisibility);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Controls.ThreeChoiceDialog.PrimaryButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ThreeChoiceDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "PrimaryButtonText", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_72_ThreeChoiceDialog_PrimaryButtonText);
                xamlMember.Setter = new Setter(set_72_ThreeChoiceDialog_PrimaryButtonText);
                break;
            case @"CyraTra.App.Controls.ThreeChoiceDialog.SecondaryButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ThreeChoiceDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SecondaryButtonText", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_73_ThreeChoiceDialog_SecondaryButtonText);
                xamlMember.Setter = new Setter(set_73_ThreeChoiceDialog_SecondaryButtonText);
                break;
            case @"CyraTra.App.Controls.ThreeChoiceDialog.CancelButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ThreeChoiceDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "CancelButtonText", @"String");
                xamlMember.Getter = new Getter(get_74_ThreeChoiceDialog_CancelButtonText);
                xamlMember.Setter = new Setter(set_74_ThreeChoiceDialog_CancelButtonText);
                break;
            case @"CyraTra.App.Controls.ThreeChoiceDialog.HasBackground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.ThreeChoiceDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "HasBackground", @"Boolean");
                xamlMember.Getter = new Getter(get_75_ThreeChoiceDialog_HasBackground);
                xamlMember.Setter = new Setter(set_75_ThreeChoiceDialog_HasBackground);
                break;
            case @"CyraTra.App.MainWindow.NavigationFrame":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.MainWindow");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "NavigationFrame", @"Microsoft.UI.Xaml.Controls.Frame");
                xamlMember.Getter = new Getter(get_76_MainWindow_NavigationFrame);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.MainWindow.OpenHelpCommand":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.MainWindow");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "OpenHelpCommand", @"CommunityToolkit.Mvvm.Input.IAsyncRelayCommand");
                xamlMember.Getter = new Getter(get_77_MainWindow_OpenHelpCommand);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.MainWindow.OpenSettingCommand":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.MainWindow");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "OpenSettingCommand", @"CommunityToolkit.Mvvm.Input.IRelayCommand");
                xamlMember.Getter = new Getter(get_78_MainWindow_OpenSettingCommand);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D001.D001Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D001.D001Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D001.D001Model");
                xamlMember.Getter = new Getter(get_79_D001Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D002.D002Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D002.D002Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D002.D002Model");
                xamlMember.Getter = new Getter(get_80_D002Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D021.D021Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D021.D021Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D021.D021Model");
                xamlMember.Getter = new Getter(get_81_D021Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D021.D021Page.CurrentPassword":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D021.D021Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "CurrentPassword", @"String");
                xamlMember.Getter = new Getter(get_82_D021Page_CurrentPassword);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D022.D022Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D022.D022Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D022.D022Model");
                xamlMember.Getter = new Getter(get_83_D022Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D022.D022Page.CurrentPassword":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D022.D022Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "CurrentPassword", @"String");
                xamlMember.Getter = new Getter(get_84_D022Page_CurrentPassword);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.D031.Controls.PasswordChangeDialog.OkButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.D031.Controls.PasswordChangeDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "OkButtonText", @"String");
                xamlMember.Getter = new Getter(get_85_PasswordChangeDialog_OkButtonText);
                xamlMember.Setter = new Setter(set_85_PasswordChangeDialog_OkButtonText);
                break;
            case @"CyraTra.App.D031.Controls.PasswordChangeDialog.CancelButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.D031.Controls.PasswordChangeDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "CancelButtonText", @"String");
                xamlMember.Getter = new Getter(get_86_PasswordChangeDialog_CancelButtonText);
                xamlMember.Setter = new Setter(set_86_PasswordChangeDialog_CancelButtonText);
                break;
            case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.ItemTemplate":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemTemplate", @"Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_87_ItemsRepeater_ItemTemplate);
                xamlMember.Setter = new Setter(set_87_ItemsRepeater_ItemTemplate);
                break;
            case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.ItemsSource":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemsSource", @"Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_88_ItemsRepeater_ItemsSource);
                xamlMember.Setter = new Setter(set_88_ItemsRepeater_ItemsSource);
                break;
            case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.Background":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Background", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_89_ItemsRepeater_Background);
                xamlMember.Setter = new Setter(set_89_ItemsRepeater_Background);
                break;
            case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.HorizontalCacheLength":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "HorizontalCacheLength", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_90_ItemsRepeater_HorizontalCacheLength);
                xamlMember.Setter = new Setter(set_90_ItemsRepeater_HorizontalCacheLength);
                break;
            case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.ItemTransitionProvider":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemTransitionProvider", @"Microsoft.UI.Xaml.Controls.ItemCollectionTransitionProvider");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_91_ItemsRepeater_ItemTransitionProvider);
                xamlMember.Setter = new Setter(set_91_ItemsRepeater_ItemTransitionProvider);
                break;
            case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.ItemsSourceView":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemsSourceView", @"Microsoft.UI.Xaml.Controls.ItemsSourceView");
                xamlMember.Getter = new Getter(get_92_ItemsRepeater_ItemsSourceView);
                xamlMember.SetIsReadOnly();
                break;
            case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.Layout":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Layout", @"Microsoft.UI.Xaml.Controls.Layout");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_93_ItemsRepeater_Layout);
                xamlMember.Setter = new Setter(set_93_ItemsRepeater_Layout);
                break;
            case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.VerticalCacheLength":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "VerticalCacheLength", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_94_ItemsRepeater_VerticalCacheLength);
                xamlMember.Setter = new Setter(set_94_ItemsRepeater_VerticalCacheLength);
                break;
            case @"CyraTra.App.Pages.D031.D031Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D031.D031Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D031.D031Model");
                xamlMember.Getter = new Getter(get_95_D031Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.D035.Controls.AddExtensionGroupDialog.OkButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.D035.Controls.AddExtensionGroupDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "OkButtonText", @"String");
                xamlMember.Getter = new Getter(get_96_AddExtensionGroupDialog_OkButtonText);
                xamlMember.Setter = new Setter(set_96_AddExtensionGroupDialog_OkButtonText);
                break;
            case @"CyraTra.App.D035.Controls.AddExtensionGroupDialog.CancelButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.D035.Controls.AddExtensionGroupDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "CancelButtonText", @"String");
                xamlMember.Getter = new Getter(get_97_AddExtensionGroupDialog_CancelButtonText);
                xamlMember.Setter = new Setter(set_97_AddExtensionGroupDialog_CancelButtonText);
                break;
            case @"DragListControls.Controls.FileRuleListControl.ItemsSource":
                _ = (XamlUserType)this.GetXamlTypeByName(@"DragListControls.Controls.FileRuleListControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemsSource", @"System.Collections.IList");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_98_FileRuleListControl_ItemsSource);
                xamlMember.Setter = new Setter(set_98_FileRuleListControl_ItemsSource);
                break;
            case @"CyraTra.App.Pages.D035.D035Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D035.D035Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D035.t.D035Model");
                xamlMember.Getter = new Getter(get_99_D035Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.D036.Controls.AddExtensionDialog.OkButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.D036.Controls.AddExtensionDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "OkButtonText", @"String");
                xamlMember.Getter = new Getter(get_100_AddExtensionDialog_OkButtonText);
                xamlMember.Setter = new Setter(set_100_AddExtensionDialog_OkButtonText);
                break;
            case @"CyraTra.App.D036.Controls.AddExtensionDialog.CancelButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.D036.Controls.AddExtensionDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "CancelButtonText", @"String");
                xamlMember.Getter = new Getter(get_101_AddExtensionDialog_CancelButtonText);
                xamlMember.Setter = new Setter(set_101_AddExtensionDialog_CancelButtonText);
                break;
            case @"TileListControl.TileListView.AddButtonText":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "AddButtonText", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_102_TileListView_AddButtonText);
                xamlMember.Setter = new Setter(set_102_TileListView_AddButtonText);
                break;
            case @"TileListControl.TileListView.AutoSort":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "AutoSort", @"Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_103_TileListView_AutoSort);
                xamlMember.Setter = new Setter(set_103_TileListView_AutoSort);
                break;
            case @"TileListControl.TileListView.ItemHeight":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemHeight", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_104_TileListView_ItemHeight);
                xamlMember.Setter = new Setter(set_104_TileListView_ItemHeight);
                break;
            case @"TileListControl.TileListView.ItemWidth":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemWidth", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_105_TileListView_ItemWidth);
                xamlMember.Setter = new Setter(set_105_TileListView_ItemWidth);
                break;
            case @"TileListControl.TileListView.ItemsSource":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemsSource", @"System.Collections.ObjectModel.ObservableCollection`1<TileListControl.TileItemData>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_106_TileListView_ItemsSource);
                xamlMember.Setter = new Setter(set_106_TileListView_ItemsSource);
                break;
            case @"TileListControl.TileItemData.Text":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileItemData");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Text", @"String");
                xamlMember.Getter = new Getter(get_107_TileItemData_Text);
                xamlMember.Setter = new Setter(set_107_TileItemData_Text);
                break;
            case @"TileListControl.TileItemData.CheckState":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileItemData");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "CheckState", @"TileListControl.CheckState");
                xamlMember.Getter = new Getter(get_108_TileItemData_CheckState);
                xamlMember.Setter = new Setter(set_108_TileItemData_CheckState);
                break;
            case @"TileListControl.TileItemData.Removable":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileItemData");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Removable", @"Boolean");
                xamlMember.Getter = new Getter(get_109_TileItemData_Removable);
                xamlMember.Setter = new Setter(set_109_TileItemData_Removable);
                break;
            case @"TileListControl.TileListView.ItemForeground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemForeground", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_110_TileListView_ItemForeground);
                xamlMember.Setter = new Setter(set_110_TileListView_ItemForeground);
                break;
            case @"TileListControl.TileListView.ItemNormalColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemNormalColor", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_111_TileListView_ItemNormalColor);
                xamlMember.Setter = new Setter(set_111_TileListView_ItemNormalColor);
                break;
            case @"TileListControl.TileListView.ItemPointerOverColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemPointerOverColor", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_112_TileListView_ItemPointerOverColor);
                xamlMember.Setter = new Setter(set_112_TileListView_ItemPointerOverColor);
                break;
            case @"TileListControl.TileListView.ItemPressedColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemPressedColor", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_113_TileListView_ItemPressedColor);
                xamlMember.Setter = new Setter(set_113_TileListView_ItemPressedColor);
                break;
            case @"TileListControl.TileListView.DeleteNormalColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "DeleteNormalColor", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_114_TileListView_DeleteNormalColor);
                xamlMember.Setter = new Setter(set_114_TileListView_DeleteNormalColor);
                break;
            case @"TileListControl.TileListView.DeletePointerOverColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "DeletePointerOverColor", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_115_TileListView_DeletePointerOverColor);
                xamlMember.Setter = new Setter(set_115_TileListView_DeletePointerOverColor);
                break;
            case @"TileListControl.TileListView.DeletePressedColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "DeletePressedColor", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_116_TileListView_DeletePressedColor);
                xamlMember.Setter = new Setter(set_116_TileListView_DeletePressedColor);
                break;
            case @"TileListControl.TileListView.AddButtonNormalColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "AddButtonNormalColor", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_117_TileListView_AddButtonNormalColor);
                xamlMember.Setter = new Setter(set_117_TileListView_AddButtonNormalColor);
                break;
            case @"TileListControl.TileListView.AddButtonPointerOverColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "AddButtonPointerOverColor", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_118_TileListView_AddButtonPointerOverColor);
                xamlMember.Setter = new Setter(set_118_TileListView_AddButtonPointerOverColor);
                break;
            case @"TileListControl.TileListView.AddButtonPressedColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "AddButtonPressedColor", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_119_TileListView_AddButtonPressedColor);
                xamlMember.Setter = new Setter(set_119_TileListView_AddButtonPressedColor);
                break;
            case @"TileListControl.TileListView.ColumnLeftMargin":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TileListControl.TileListView");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ColumnLeftMargin", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_120_TileListView_ColumnLeftMargin);
                xamlMember.Setter = new Setter(set_120_TileListView_ColumnLeftMargin);
                break;
            case @"TabBarControl.TabControl.ItemsSource":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ItemsSource", @"System.Collections.ObjectModel.ObservableCollection`1<String>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_121_TabControl_ItemsSource);
                xamlMember.Setter = new Setter(set_121_TabControl_ItemsSource);
                break;
            case @"TabBarControl.TabControl.SelectedIndex":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SelectedIndex", @"Int32");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_122_TabControl_SelectedIndex);
                xamlMember.Setter = new Setter(set_122_TabControl_SelectedIndex);
                break;
            case @"TabBarControl.TabControl.TabCornerRadius":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TabCornerRadius", @"Microsoft.UI.Xaml.CornerRadius");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_123_TabControl_TabCornerRadius);
                xamlMember.Setter = new Setter(set_123_TabControl_TabCornerRadius);
                break;
            case @"TabBarControl.TabControl.TabFontFamily":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TabFontFamily", @"Microsoft.UI.Xaml.Media.FontFamily");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_124_TabControl_TabFontFamily);
                xamlMember.Setter = new Setter(set_124_TabControl_TabFontFamily);
                break;
            case @"TabBarControl.TabControl.TabFontSize":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TabFontSize", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_125_TabControl_TabFontSize);
                xamlMember.Setter = new Setter(set_125_TabControl_TabFontSize);
                break;
            case @"TabBarControl.TabControl.TabFontWeight":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TabFontWeight", @"Windows.UI.Text.FontWeight");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_126_TabControl_TabFontWeight);
                xamlMember.Setter = new Setter(set_126_TabControl_TabFontWeight);
                break;
            case @"TabBarControl.TabControl.TabTextMargin":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TabTextMargin", @"Microsoft.UI.Xaml.Thickness");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_127_TabControl_TabTextMargin);
                xamlMember.Setter = new Setter(set_127_TabControl_TabTextMargin);
                break;
            case @"TabBarControl.TabControl.TabSpacing":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TabSpacing", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_128_TabControl_TabSpacing);
                xamlMember.Setter = new Setter(set_128_TabControl_TabSpacing);
                break;
            case @"TabBarControl.TabControl.TabNormalBackground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TabNormalBackground", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_129_TabControl_TabNormalBackground);
                xamlMember.Setter = new Setter(set_129_TabControl_TabNormalBackground);
                break;
            case @"TabBarControl.TabControl.TabHoverBackground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TabHoverBackground", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_130_TabControl_TabHoverBackground);
                xamlMember.Setter = new Setter(set_130_TabControl_TabHoverBackground);
                break;
            case @"TabBarControl.TabControl.TabSelectedBackground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TabSelectedBackground", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_131_TabControl_TabSelectedBackground);
                xamlMember.Setter = new Setter(set_131_TabControl_TabSelectedBackground);
                break;
            case @"TabBarControl.TabControl.TabNormalForeground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TabNormalForeground", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_132_TabControl_TabNormalForeground);
                xamlMember.Setter = new Setter(set_132_TabControl_TabNormalForeground);
                break;
            case @"TabBarControl.TabControl.TabHoverForeground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TabHoverForeground", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_133_TabControl_TabHoverForeground);
                xamlMember.Setter = new Setter(set_133_TabControl_TabHoverForeground);
                break;
            case @"TabBarControl.TabControl.TabSelectedForeground":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TabSelectedForeground", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_134_TabControl_TabSelectedForeground);
                xamlMember.Setter = new Setter(set_134_TabControl_TabSelectedForeground);
                break;
            case @"TabBarControl.TabControl.ArrowNormalColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ArrowNormalColor", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_135_TabControl_ArrowNormalColor);
                xamlMember.Setter = new Setter(set_135_TabControl_ArrowNormalColor);
                break;
            case @"TabBarControl.TabControl.ArrowHoverColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ArrowHoverColor", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_136_TabControl_ArrowHoverColor);
                xamlMember.Setter = new Setter(set_136_TabControl_ArrowHoverColor);
                break;
            case @"TabBarControl.TabControl.ArrowPressedColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"TabBarControl.TabControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "ArrowPressedColor", @"Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_137_TabControl_ArrowPressedColor);
                xamlMember.Setter = new Setter(set_137_TabControl_ArrowPressedColor);
                break;
            case @"CyraTra.App.Pages.D036.D036Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D036.D036Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D036.D036Model");
                xamlMember.Getter = new Getter(get_138_D036Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"CommunityToolkit.WinUI.Controls.WrapPanel.HorizontalSpacing":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CommunityToolkit.WinUI.Controls.WrapPanel");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "HorizontalSpacing", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_139_WrapPanel_HorizontalSpacing);
                xamlMember.Setter = new Setter(set_139_WrapPanel_HorizontalSpacing);
                break;
            case @"CommunityToolkit.WinUI.Controls.WrapPanel.VerticalSpacing":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CommunityToolkit.WinUI.Controls.WrapPanel");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "VerticalSpacing", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_140_WrapPanel_VerticalSpacing);
                xamlMember.Setter = new Setter(set_140_WrapPanel_VerticalSpacing);
                break;
            case @"CommunityToolkit.WinUI.Controls.WrapPanel.Orientation":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CommunityToolkit.WinUI.Controls.WrapPanel");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Orientation", @"Microsoft.UI.Xaml.Controls.Orientation");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_141_WrapPanel_Orientation);
                xamlMember.Setter = new Setter(set_141_WrapPanel_Orientation);
                break;
            case @"CommunityToolkit.WinUI.Controls.WrapPanel.Padding":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CommunityToolkit.WinUI.Controls.WrapPanel");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Padding", @"Microsoft.UI.Xaml.Thickness");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_142_WrapPanel_Padding);
                xamlMember.Setter = new Setter(set_142_WrapPanel_Padding);
                break;
            case @"CommunityToolkit.WinUI.Controls.WrapPanel.StretchChild":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CommunityToolkit.WinUI.Controls.WrapPanel");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "StretchChild", @"CommunityToolkit.WinUI.Controls.StretchChild");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_143_WrapPanel_StretchChild);
                xamlMember.Setter = new Setter(set_143_WrapPanel_StretchChild);
                break;
            case @"Microsoft.Xaml.Interactivity.Interaction.Behaviors":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.Xaml.Interactivity.Interaction");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Behaviors", @"Microsoft.Xaml.Interactivity.BehaviorCollection");
                xamlMember.SetTargetTypeName(@"Microsoft.UI.Xaml.DependencyObject");
                xamlMember.SetIsAttachable();
                xamlMember.Getter = new Getter(get_144_Interaction_Behaviors);
                xamlMember.Setter = new Setter(set_144_Interaction_Behaviors);
                break;
            case @"CyraTra.App.Behaviors.ContainerWidthSyncBehavior.MinWidth":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Behaviors.ContainerWidthSyncBehavior");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "MinWidth", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_145_ContainerWidthSyncBehavior_MinWidth);
                xamlMember.Setter = new Setter(set_145_ContainerWidthSyncBehavior_MinWidth);
                break;
            case @"CyraTra.App.Behaviors.ContainerWidthSyncBehavior.Count":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Behaviors.ContainerWidthSyncBehavior");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Count", @"Int32");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_146_ContainerWidthSyncBehavior_Count);
                xamlMember.Setter = new Setter(set_146_ContainerWidthSyncBehavior_Count);
                break;
            case @"CyraTra.App.Behaviors.ContainerWidthSyncBehavior.TargetElementName":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Behaviors.ContainerWidthSyncBehavior");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TargetElementName", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_147_ContainerWidthSyncBehavior_TargetElementName);
                xamlMember.Setter = new Setter(set_147_ContainerWidthSyncBehavior_TargetElementName);
                break;
            case @"CyraTra.App.Behaviors.ContainerWidthSyncBehavior.WrapPanelBreak":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Behaviors.ContainerWidthSyncBehavior");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "WrapPanelBreak", @"Int32");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_148_ContainerWidthSyncBehavior_WrapPanelBreak);
                xamlMember.Setter = new Setter(set_148_ContainerWidthSyncBehavior_WrapPanelBreak);
                break;
            case @"CyraTra.App.Behaviors.ContainerWidthSyncBehavior.Offset":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Behaviors.ContainerWidthSyncBehavior");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Offset", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_149_ContainerWidthSyncBehavior_Offset);
                xamlMember.Setter = new Setter(set_149_ContainerWidthSyncBehavior_Offset);
                break;
            case @"CyraTra.App.Behaviors.ContainerWidthSyncBehavior.MaxWidth":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Behaviors.ContainerWidthSyncBehavior");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "MaxWidth", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_150_ContainerWidthSyncBehavior_MaxWidth);
                xamlMember.Setter = new Setter(set_150_ContainerWidthSyncBehavior_MaxWidth);
                break;
            case @"Microsoft.Xaml.Interactivity.Behavior`1<Microsoft.UI.Xaml.FrameworkElement>.AssociatedObject":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.Xaml.Interactivity.Behavior`1<Microsoft.UI.Xaml.FrameworkElement>");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "AssociatedObject", @"Microsoft.UI.Xaml.FrameworkElement");
                xamlMember.Getter = new Getter(get_151_Behavior_AssociatedObject);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Behaviors.WidthSyncBehavior.Ratio":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Behaviors.WidthSyncBehavior");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Ratio", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_152_WidthSyncBehavior_Ratio);
                xamlMember.Setter = new Setter(set_152_WidthSyncBehavior_Ratio);
                break;
            case @"CyraTra.App.Behaviors.WidthSyncBehavior.TargetElementName":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Behaviors.WidthSyncBehavior");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TargetElementName", @"String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_153_WidthSyncBehavior_TargetElementName);
                xamlMember.Setter = new Setter(set_153_WidthSyncBehavior_TargetElementName);
                break;
            case @"CyraTra.App.Behaviors.WidthSyncBehavior.Offset":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Behaviors.WidthSyncBehavior");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Offset", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_154_WidthSyncBehavior_Offset);
                xamlMember.Setter = new Setter(set_154_WidthSyncBehavior_Offset);
                break;
            case @"CyraTra.App.Behaviors.WidthSyncBehavior.MinWidth":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Behaviors.WidthSyncBehavior");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "MinWidth", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_155_WidthSyncBehavior_MinWidth);
                xamlMember.Setter = new Setter(set_155_WidthSyncBehavior_MinWidth);
                break;
            case @"CyraTra.App.Behaviors.WidthSyncBehavior.MaxWidth":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Behaviors.WidthSyncBehavior");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "MaxWidth", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_156_WidthSyncBehavior_MaxWidth);
                xamlMember.Setter = new Setter(set_156_WidthSyncBehavior_MaxWidth);
                break;
            case @"CyraTra.App.Pages.D051.Controls.PasswordInputDialog.Password":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D051.Controls.PasswordInputDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Password", @"String");
                xamlMember.Getter = new Getter(get_157_PasswordInputDialog_Password);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D051.Controls.PasswordInputDialog.SelectedQuestion":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D051.Controls.PasswordInputDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "SelectedQuestion", @"String");
                xamlMember.Getter = new Getter(get_158_PasswordInputDialog_SelectedQuestion);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D051.Controls.PasswordInputDialog.Answer":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D051.Controls.PasswordInputDialog");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Answer", @"String");
                xamlMember.Getter = new Getter(get_159_PasswordInputDialog_Answer);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Controls.IconCheckBox.IconImage":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.IconCheckBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "IconImage", @"Microsoft.UI.Xaml.Media.ImageSource");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_160_IconCheckBox_IconImage);
                xamlMember.Setter = new Setter(set_160_IconCheckBox_IconImage);
                break;
            case @"CyraTra.App.Controls.IconCheckBox.IconImageWidth":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.IconCheckBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "IconImageWidth", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_161_IconCheckBox_IconImageWidth);
                xamlMember.Setter = new Setter(set_161_IconCheckBox_IconImageWidth);
                break;
            case @"CyraTra.App.Controls.IconCheckBox.IconImageHeight":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.IconCheckBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "IconImageHeight", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_162_IconCheckBox_IconImageHeight);
                xamlMember.Setter = new Setter(set_162_IconCheckBox_IconImageHeight);
                break;
            case @"CyraTra.App.Controls.IconCheckBox.OverlayIconVisibility":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Controls.IconCheckBox");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "OverlayIconVisibility", @"Microsoft.UI.Xaml.Visibility");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_163_IconCheckBox_OverlayIconVisibility);
                xamlMember.Setter = new Setter(set_163_IconCheckBox_OverlayIconVisibility);
                break;
            case @"CyraTra.App.Pages.D051.D051Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D051.D051Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D051.D051Model");
                xamlMember.Getter = new Getter(get_164_D051Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D052.D052Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D052.D052Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D052.D052Model");
                xamlMember.Getter = new Getter(get_165_D052Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D053.D053Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D053.D053Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D053.D053Model");
                xamlMember.Getter = new Getter(get_166_D053Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D054.D054Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D054.D054Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D054.D054Model");
                xamlMember.Getter = new Getter(get_167_D054Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D061.D061Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D061.D061Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D061.D061Model");
                xamlMember.Getter = new Getter(get_168_D061Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D061.D061Page.DeleteAllHistoryCommand":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D061.D061Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "DeleteAllHistoryCommand", @"System.Windows.Input.ICommand");
                xamlMember.Getter = new Getter(get_169_D061Page_DeleteAllHistoryCommand);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.Pages.D061.D061Page.DeleteOneHistoryCommand":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D061.D061Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "DeleteOneHistoryCommand", @"System.Windows.Input.ICommand");
                xamlMember.Getter = new Getter(get_170_D061Page_DeleteOneHistoryCommand);
                xamlMember.SetIsReadOnly();
                break;
            case @"DragListControls.Controls.CollectConsentSwitchControl.IsActive":
                _ = (XamlUserType)this.GetXamlTypeByName(@"DragListControls.Controls.CollectConsentSwitchControl");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "IsActive", @"Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_171_CollectConsentSwitchControl_IsActive);
                xamlMember.Setter = new Setter(set_171_CollectConsentSwitchControl_IsActive);
                break;
            case @"CyraTra.App.Pages.D071.D071Page.Model":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.Pages.D071.D071Page");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Model", @"CyraTra.App.Pages.D071.D071Model");
                xamlMember.Getter = new Getter(get_172_D071Page_Model);
                xamlMember.SetIsReadOnly();
                break;
            case @"Microsoft.UI.Xaml.Media.AcrylicBrush.TintColor":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Media.AcrylicBrush");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TintColor", @"Windows.UI.Color");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_173_AcrylicBrush_TintColor);
                xamlMember.Setter = new Setter(set_173_AcrylicBrush_TintColor);
                break;
            case @"Microsoft.UI.Xaml.Media.AcrylicBrush.TintOpacity":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Media.AcrylicBrush");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TintOpacity", @"Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_174_AcrylicBrush_TintOpacity);
                xamlMember.Setter = new Setter(set_174_AcrylicBrush_TintOpacity);
                break;
            case @"Microsoft.UI.Xaml.Media.AcrylicBrush.AlwaysUseFallback":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Media.AcrylicBrush");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "AlwaysUseFallback", @"Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_175_AcrylicBrush_AlwaysUseFallback);
                xamlMember.Setter = new Setter(set_175_AcrylicBrush_AlwaysUseFallback);
                break;
            case @"Microsoft.UI.Xaml.Media.AcrylicBrush.TintLuminosityOpacity":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Media.AcrylicBrush");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TintLuminosityOpacity", @"System.Nullable`1<Double>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_176_AcrylicBrush_TintLuminosityOpacity);
                xamlMember.Setter = new Setter(set_176_AcrylicBrush_TintLuminosityOpacity);
                break;
            case @"Microsoft.UI.Xaml.Media.AcrylicBrush.TintTransitionDuration":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Media.AcrylicBrush");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "TintTransitionDuration", @"TimeSpan");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_177_AcrylicBrush_TintTransitionDuration);
                xamlMember.Setter = new Setter(set_177_AcrylicBrush_TintTransitionDuration);
                break;
            case @"Microsoft.UI.Xaml.Controls.AnimatedIcon.Source":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.AnimatedIcon");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Source", @"Microsoft.UI.Xaml.Controls.IAnimatedVisualSource2");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_178_AnimatedIcon_Source);
                xamlMember.Setter = new Setter(set_178_AnimatedIcon_Source);
                break;
            case @"Microsoft.UI.Xaml.Controls.AnimatedIcon.FallbackIconSource":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.AnimatedIcon");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "FallbackIconSource", @"Microsoft.UI.Xaml.Controls.IconSource");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_179_AnimatedIcon_FallbackIconSource);
                xamlMember.Setter = new Setter(set_179_AnimatedIcon_FallbackIconSource);
                break;
            case @"Microsoft.UI.Xaml.Controls.AnimatedIcon.MirroredWhenRightToLeft":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.AnimatedIcon");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "MirroredWhenRightToLeft", @"Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_180_AnimatedIcon_MirroredWhenRightToLeft);
                xamlMember.Setter = new Setter(set_180_AnimatedIcon_MirroredWhenRightToLeft);
                break;
            case @"Microsoft.UI.Xaml.Controls.AnimatedIcon.State":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.AnimatedIcon");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "State", @"String");
                xamlMember.SetTargetTypeName(@"Microsoft.UI.Xaml.DependencyObject");
                xamlMember.SetIsDependencyProperty();
                xamlMember.SetIsAttachable();
                xamlMember.Getter = new Getter(get_181_AnimatedIcon_State);
                xamlMember.Setter = new Setter(set_181_AnimatedIcon_State);
                break;
            case @"Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedAcceptVisualSource.Markers":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedAcceptVisualSource");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Markers", @"System.Collections.Generic.IReadOnlyDictionary`2<String, Double>");
                xamlMember.Getter = new Getter(get_182_AnimatedAcceptVisualSource_Markers);
                xamlMember.SetIsReadOnly();
                break;
            case @"Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedChevronDownSmallVisualSource.Markers":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedChevronDownSmallVisualSource");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Markers", @"System.Collections.Generic.IReadOnlyDictionary`2<String, Double>");
                xamlMember.Getter = new Getter(get_183_AnimatedChevronDownSmallVisualSource_Markers);
                xamlMember.SetIsReadOnly();
                break;
            case @"CyraTra.App.SplashWindow.NavigationFrame":
                _ = (XamlUserType)this.GetXamlTypeByName(@"CyraTra.App.SplashWindow");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "NavigationFrame", @"Microsoft.UI.Xaml.Controls.Frame");
                xamlMember.Getter = new Getter(get_184_SplashWindow_NavigationFrame);
                xamlMember.SetIsReadOnly();
                break;
            case @"Microsoft.UI.Xaml.Controls.TreeViewNode.Children":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Children", @"System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>");
                xamlMember.Getter = new Getter(get_185_TreeViewNode_Children);
                xamlMember.SetIsReadOnly();
                break;
            case @"Microsoft.UI.Xaml.Controls.TreeViewNode.Content":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Content", @"Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_186_TreeViewNode_Content);
                xamlMember.Setter = new Setter(set_186_TreeViewNode_Content);
                break;
            case @"Microsoft.UI.Xaml.Controls.TreeViewNode.Depth":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Depth", @"Int32");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_187_TreeViewNode_Depth);
                xamlMember.SetIsReadOnly();
                break;
            case @"Microsoft.UI.Xaml.Controls.TreeViewNode.HasChildren":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "HasChildren", @"Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_188_TreeViewNode_HasChildren);
                xamlMember.SetIsReadOnly();
                break;
            case @"Microsoft.UI.Xaml.Controls.TreeViewNode.HasUnrealizedChildren":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "HasUnrealizedChildren", @"Boolean");
                xamlMember.Getter = new Getter(get_189_TreeViewNode_HasUnrealizedChildren);
                xamlMember.Setter = new Setter(set_189_TreeViewNode_HasUnrealizedChildren);
                break;
            case @"Microsoft.UI.Xaml.Controls.TreeViewNode.IsExpanded":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "IsExpanded", @"Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = new Getter(get_190_TreeViewNode_IsExpanded);
                xamlMember.Setter = new Setter(set_190_TreeViewNode_IsExpanded);
                break;
            case @"Microsoft.UI.Xaml.Controls.TreeViewNode.Parent":
                _ = (XamlUserType)this.GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember = new global::CyraTra.App.SBApp_XamlTypeInfo.XamlMember(this, "Parent", @"Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember.Getter = new Getter(get_191_TreeViewNode_Parent);
                xamlMember.SetIsReadOnly();
                break;
            }
            return xamlMember;
        }
    }
}
