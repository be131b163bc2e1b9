namespace CyraTra.App.SBApp_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
        {
            get
            {
                if (_otherProviders is null)
                {
                    _otherProviders = new global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider>()
                    {
                        new global::Microsoft.UI.Xaml.XamlTypeInfo.XamlControlsXamlMetaDataProvider(),
                        new global::DragListControls.DragListControls_XamlTypeInfo.XamlMetaDataProvider(),
                        new global::CyraTra.AppUI.SBAppUI_XamlTypeInfo.XamlMetaDataProvider(),
                        new global::TabBarControl.TabBarControl_XamlTypeInfo.XamlMetaDataProvider(),
                        new global::TileListControl.TileListControl_XamlTypeInfo.XamlMetaDataProvider(),
                    };
                }
                return _otherProviders;
            }
        }

        private global::Microsoft.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {
            global::Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
            global::Microsoft.UI.Xaml.Markup.IXamlType returnValue = null;
            foreach (var metadataProvider in OtherProviders)
            {
                xamlType = metadataProvider.GetXamlType(typeName);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    }
                    else
                    {
                        returnValue = xamlType;
                    }
                }
            }
            return returnValue;
        }

        private global::Microsoft.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(global::System.Type type)
        {
            global::Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
            global::Microsoft.UI.Xaml.Markup.IXamlType returnValue = null;
            foreach (var metadataProvider in OtherProviders)
            {
                xamlType = metadataProvider.GetXamlType(type);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    }
                    else
                    {
                        returnValue = xamlType;
                    }
                }
            }
            return returnValue;
        }

        private object get_0_Color_A(object instance)
        {
            return (byte)((global::Windows.UI.Color)instance).A;
        }

        private void set_0_Color_A(object instance, object Value)
        {
            global::Windows.UI.Color that = (global::Windows.UI.Color)(instance);
            that.A = (byte)Value;
        }

        private object get_1_Color_R(object instance)
        {
            return (byte)((global::Windows.UI.Color)instance).R;
        }

        private void set_1_Color_R(object instance, object Value)
        {
            global::Windows.UI.Color that = (global::Windows.UI.Color)(instance);
            that.R = (byte)Value;
        }

        private object get_2_Color_G(object instance)
        {
            return (byte)((global::Windows.UI.Color)instance).G;
        }

        private void set_2_Color_G(object instance, object Value)
        {
            global::Windows.UI.Color that = (global::Windows.UI.Color)(instance);
            that.G = (byte)Value;
        }

        private object get_3_Color_B(object instance)
        {
            return (byte)((global::Windows.UI.Color)instance).B;
        }

        private void set_3_Color_B(object instance, object Value)
        {
            global::Windows.UI.Color that = (global::Windows.UI.Color)(instance);
            that.B = (byte)Value;
        }

        private object get_4_XamlControlsResources_UseCompactResources(object instance)
        {
            return (bool)((global::Microsoft.UI.Xaml.Controls.XamlControlsResources)instance).UseCompactResources;
        }

        private void set_4_XamlControlsResources_UseCompactResources(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.XamlControlsResources)instance).UseCompactResources = (bool)Value;
        }

        private object get_5_DriveMatchConverter_Invert(object instance)
        {
            return (bool)((global::CyraTra.App.Converters.DriveMatchConverter)instance).Invert;
        }

        private void set_5_DriveMatchConverter_Invert(object instance, object Value)
        {
            ((global::CyraTra.App.Converters.DriveMatchConverter)instance).Invert = (bool)Value;
        }

        private object get_6_DriveMatchConverter_TargetDrive(object instance)
        {
            return (string)((global::CyraTra.App.Converters.DriveMatchConverter)instance).TargetDrive;
        }

        private void set_6_DriveMatchConverter_TargetDrive(object instance, object Value)
        {
            ((global::CyraTra.App.Converters.DriveMatchConverter)instance).TargetDrive = (string)Value;
        }

        private object get_7_Thickness_Left(object instance)
        {
            return (double)((global::Microsoft.UI.Xaml.Thickness)instance).Left;
        }

        private void set_7_Thickness_Left(object instance, object Value)
        {
            global::Microsoft.UI.Xaml.Thickness that = (global::Microsoft.UI.Xaml.Thickness)(instance);
            that.Left = (double)Value;
        }

        private object get_8_Thickness_Top(object instance)
        {
            return (double)((global::Microsoft.UI.Xaml.Thickness)instance).Top;
        }

        private void set_8_Thickness_Top(object instance, object Value)
        {
            global::Microsoft.UI.Xaml.Thickness that = (global::Microsoft.UI.Xaml.Thickness)(instance);
            that.Top = (double)Value;
        }

        private object get_9_Thickness_Right(object instance)
        {
            return (double)((global::Microsoft.UI.Xaml.Thickness)instance).Right;
        }

        private void set_9_Thickness_Right(object instance, object Value)
        {
            global::Microsoft.UI.Xaml.Thickness that = (global::Microsoft.UI.Xaml.Thickness)(instance);
            that.Right = (double)Value;
        }

        private object get_10_Thickness_Bottom(object instance)
        {
            return (double)((global::Microsoft.UI.Xaml.Thickness)instance).Bottom;
        }

        private void set_10_Thickness_Bottom(object instance, object Value)
        {
            global::Microsoft.UI.Xaml.Thickness that = (global::Microsoft.UI.Xaml.Thickness)(instance);
            that.Bottom = (double)Value;
        }

        private object get_11_CleanTextInputBox_Text(object instance)
        {
            return (string)((global::CyraTra.App.Controls.CleanTextInputBox)instance).Text;
        }

        private void set_11_CleanTextInputBox_Text(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CleanTextInputBox)instance).Text = (string)Value;
        }

        private object get_12_CleanTextInputBox_PlaceholderText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.CleanTextInputBox)instance).PlaceholderText;
        }

        private void set_12_CleanTextInputBox_PlaceholderText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CleanTextInputBox)instance).PlaceholderText = (string)Value;
        }

        private object get_13_CleanTextInputBox_IsReadOnly(object instance)
        {
            return (bool)((global::CyraTra.App.Controls.CleanTextInputBox)instance).IsReadOnly;
        }

        private void set_13_CleanTextInputBox_IsReadOnly(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CleanTextInputBox)instance).IsReadOnly = (bool)Value;
        }

        private object get_14_CleanTextInputBox_MaxLength(object instance)
        {
            return (int)((global::CyraTra.App.Controls.CleanTextInputBox)instance).MaxLength;
        }

        private void set_14_CleanTextInputBox_MaxLength(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CleanTextInputBox)instance).MaxLength = (int)Value;
        }

        private object get_15_ConfirmDialog_TitleText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.ConfirmDialog)instance).TitleText;
        }

        private void set_15_ConfirmDialog_TitleText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ConfirmDialog)instance).TitleText = (string)Value;
        }

        private object get_16_ConfirmDialog_MessageText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.ConfirmDialog)instance).MessageText;
        }

        private void set_16_ConfirmDialog_MessageText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ConfirmDialog)instance).MessageText = (string)Value;
        }

        private object get_17_ConfirmDialog_SubTitleText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.ConfirmDialog)instance).SubTitleText;
        }

        private void set_17_ConfirmDialog_SubTitleText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ConfirmDialog)instance).SubTitleText = (string)Value;
        }

        private object get_18_ConfirmDialog_SubTitleVisibility(object instance)
        {
            return ((global::CyraTra.App.Controls.ConfirmDialog)instance).SubTitleVisibility;
        }

        private object get_19_ConfirmDialog_OkButtonText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.ConfirmDialog)instance).OkButtonText;
        }

        private void set_19_ConfirmDialog_OkButtonText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ConfirmDialog)instance).OkButtonText = (string)Value;
        }

        private object get_20_ConfirmDialog_CancelButtonText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.ConfirmDialog)instance).CancelButtonText;
        }

        private void set_20_ConfirmDialog_CancelButtonText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ConfirmDialog)instance).CancelButtonText = (string)Value;
        }

        private object get_21_ConfirmDialog_UseLongOkButton(object instance)
        {
            return (bool)((global::CyraTra.App.Controls.ConfirmDialog)instance).UseLongOkButton;
        }

        private void set_21_ConfirmDialog_UseLongOkButton(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ConfirmDialog)instance).UseLongOkButton = (bool)Value;
        }

        private object get_22_ConfirmDialog_OkButtonWidth(object instance)
        {
            return ((global::CyraTra.App.Controls.ConfirmDialog)instance).OkButtonWidth;
        }

        private object get_23_ConfirmDialog_OkButtonHeight(object instance)
        {
            return ((global::CyraTra.App.Controls.ConfirmDialog)instance).OkButtonHeight;
        }

        private object get_24_ConfirmDialog_OkButtonFontSize(object instance)
        {
            return ((global::CyraTra.App.Controls.ConfirmDialog)instance).OkButtonFontSize;
        }

        private object get_25_ConfirmDialog_CancelButtonWidth(object instance)
        {
            return ((global::CyraTra.App.Controls.ConfirmDialog)instance).CancelButtonWidth;
        }

        private object get_26_ConfirmDialog_CancelButtonHeight(object instance)
        {
            return ((global::CyraTra.App.Controls.ConfirmDialog)instance).CancelButtonHeight;
        }

        private object get_27_ConfirmDialog_HasBackground(object instance)
        {
            return (bool)((global::CyraTra.App.Controls.ConfirmDialog)instance).HasBackground;
        }

        private void set_27_ConfirmDialog_HasBackground(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ConfirmDialog)instance).HasBackground = (bool)Value;
        }

        private object get_28_CustomModalDialog_Title(object instance)
        {
            return (string)((global::CyraTra.App.Controls.CustomModalDialog)instance).Title;
        }

        private void set_28_CustomModalDialog_Title(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CustomModalDialog)instance).Title = (string)Value;
        }

        private object get_29_CustomModalDialog_DialogContent(object instance)
        {
            return ((global::CyraTra.App.Controls.CustomModalDialog)instance).DialogContent;
        }

        private void set_29_CustomModalDialog_DialogContent(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CustomModalDialog)instance).DialogContent = (global::System.Object)Value;
        }

        private object get_30_CustomModalDialog_PrimaryButtonText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.CustomModalDialog)instance).PrimaryButtonText;
        }

        private void set_30_CustomModalDialog_PrimaryButtonText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CustomModalDialog)instance).PrimaryButtonText = (string)Value;
        }

        private object get_31_CustomModalDialog_SecondaryButtonText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.CustomModalDialog)instance).SecondaryButtonText;
        }

        private void set_31_CustomModalDialog_SecondaryButtonText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CustomModalDialog)instance).SecondaryButtonText = (string)Value;
        }

        private object get_32_CustomModalDialog_ShowCloseButton(object instance)
        {
            return (bool)((global::CyraTra.App.Controls.CustomModalDialog)instance).ShowCloseButton;
        }

        private void set_32_CustomModalDialog_ShowCloseButton(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CustomModalDialog)instance).ShowCloseButton = (bool)Value;
        }

        private object get_33_CustomModalDialog_IsLightDismissEnabled(object instance)
        {
            return (bool)((global::CyraTra.App.Controls.CustomModalDialog)instance).IsLightDismissEnabled;
        }

        private void set_33_CustomModalDialog_IsLightDismissEnabled(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CustomModalDialog)instance).IsLightDismissEnabled = (bool)Value;
        }

        private object get_34_CustomModalDialog_DialogWidth(object instance)
        {
            return (double)((global::CyraTra.App.Controls.CustomModalDialog)instance).DialogWidth;
        }

        private void set_34_CustomModalDialog_DialogWidth(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CustomModalDialog)instance).DialogWidth = (double)Value;
        }

        private object get_35_CustomModalDialog_DialogMaxWidth(object instance)
        {
            return (double)((global::CyraTra.App.Controls.CustomModalDialog)instance).DialogMaxWidth;
        }

        private void set_35_CustomModalDialog_DialogMaxWidth(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CustomModalDialog)instance).DialogMaxWidth = (double)Value;
        }

        private object get_36_CustomModalDialog_DialogMaxHeight(object instance)
        {
            return (double)((global::CyraTra.App.Controls.CustomModalDialog)instance).DialogMaxHeight;
        }

        private void set_36_CustomModalDialog_DialogMaxHeight(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.CustomModalDialog)instance).DialogMaxHeight = (double)Value;
        }

        private object get_37_DonutChart_Slices(object instance)
        {
            return (global::System.Collections.ObjectModel.ObservableCollection<double>)((global::CyraTra.App.Controls.DonutChart)instance).Slices;
        }

        private void set_37_DonutChart_Slices(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.DonutChart)instance).Slices = (global::System.Collections.ObjectModel.ObservableCollection<double>)Value;
        }

        private object get_38_DonutChart_BackupDate(object instance)
        {
            return (string)((global::CyraTra.App.Controls.DonutChart)instance).BackupDate;
        }

        private void set_38_DonutChart_BackupDate(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.DonutChart)instance).BackupDate = (string)Value;
        }

        private object get_39_DonutChart_DiskSize(object instance)
        {
            return (string)((global::CyraTra.App.Controls.DonutChart)instance).DiskSize;
        }

        private void set_39_DonutChart_DiskSize(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.DonutChart)instance).DiskSize = (string)Value;
        }

        private object get_40_DonutChart_DiskSizeUnit(object instance)
        {
            return (string)((global::CyraTra.App.Controls.DonutChart)instance).DiskSizeUnit;
        }

        private void set_40_DonutChart_DiskSizeUnit(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.DonutChart)instance).DiskSizeUnit = (string)Value;
        }

        private object get_41_DonutChart_UsedSize(object instance)
        {
            return (string)((global::CyraTra.App.Controls.DonutChart)instance).UsedSize;
        }

        private void set_41_DonutChart_UsedSize(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.DonutChart)instance).UsedSize = (string)Value;
        }

        private object get_42_DonutChart_UsedSizeUnit(object instance)
        {
            return (string)((global::CyraTra.App.Controls.DonutChart)instance).UsedSizeUnit;
        }

        private void set_42_DonutChart_UsedSizeUnit(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.DonutChart)instance).UsedSizeUnit = (string)Value;
        }

        private object get_43_DonutChart_UsedSizePercent(object instance)
        {
            return (string)((global::CyraTra.App.Controls.DonutChart)instance).UsedSizePercent;
        }

        private void set_43_DonutChart_UsedSizePercent(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.DonutChart)instance).UsedSizePercent = (string)Value;
        }

        private object get_44_DonutChart_BackupMaxSizeRatio(object instance)
        {
            return (double)((global::CyraTra.App.Controls.DonutChart)instance).BackupMaxSizeRatio;
        }

        private void set_44_DonutChart_BackupMaxSizeRatio(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.DonutChart)instance).BackupMaxSizeRatio = (double)Value;
        }

        private object get_45_DriveSelector_Drives(object instance)
        {
            return (global::System.Collections.ObjectModel.ObservableCollection<string>)((global::CyraTra.App.Controls.DriveSelector)instance).Drives;
        }

        private void set_45_DriveSelector_Drives(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.DriveSelector)instance).Drives = (global::System.Collections.ObjectModel.ObservableCollection<string>)Value;
        }

        private object get_46_DriveSelector_SelectedDrive(object instance)
        {
            return (string)((global::CyraTra.App.Controls.DriveSelector)instance).SelectedDrive;
        }

        private void set_46_DriveSelector_SelectedDrive(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.DriveSelector)instance).SelectedDrive = (string)Value;
        }

        private object get_47_DriveSelector_ButtonMargin(object instance)
        {
            return (global::Microsoft.UI.Xaml.Thickness)((global::CyraTra.App.Controls.DriveSelector)instance).ButtonMargin;
        }

        private void set_47_DriveSelector_ButtonMargin(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.DriveSelector)instance).ButtonMargin = (global::Microsoft.UI.Xaml.Thickness)Value;
        }

        private object get_48_DriveSelector_MenuItemWidth(object instance)
        {
            return (double)((global::CyraTra.App.Controls.DriveSelector)instance).MenuItemWidth;
        }

        private void set_48_DriveSelector_MenuItemWidth(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.DriveSelector)instance).MenuItemWidth = (double)Value;
        }

        private object get_49_NumericSelector_SelectedValue(object instance)
        {
            return (int)((global::CyraTra.App.Controls.NumericSelector)instance).SelectedValue;
        }

        private void set_49_NumericSelector_SelectedValue(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.NumericSelector)instance).SelectedValue = (int)Value;
        }

        private object get_50_NumericSelector_ValueRange(object instance)
        {
            return (global::System.Collections.Generic.IEnumerable<int>)((global::CyraTra.App.Controls.NumericSelector)instance).ValueRange;
        }

        private void set_50_NumericSelector_ValueRange(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.NumericSelector)instance).ValueRange = (global::System.Collections.Generic.IEnumerable<int>)Value;
        }

        private object get_51_OkDialog_TitleText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.OkDialog)instance).TitleText;
        }

        private void set_51_OkDialog_TitleText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.OkDialog)instance).TitleText = (string)Value;
        }

        private object get_52_OkDialog_MessageText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.OkDialog)instance).MessageText;
        }

        private void set_52_OkDialog_MessageText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.OkDialog)instance).MessageText = (string)Value;
        }

        private object get_53_OkDialog_SubTitleText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.OkDialog)instance).SubTitleText;
        }

        private void set_53_OkDialog_SubTitleText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.OkDialog)instance).SubTitleText = (string)Value;
        }

        private object get_54_OkDialog_SubTitleVisibility(object instance)
        {
            return ((global::CyraTra.App.Controls.OkDialog)instance).SubTitleVisibility;
        }

        private object get_55_OkDialog_OkButtonText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.OkDialog)instance).OkButtonText;
        }

        private void set_55_OkDialog_OkButtonText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.OkDialog)instance).OkButtonText = (string)Value;
        }

        private object get_56_OkDialog_CancelButtonText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.OkDialog)instance).CancelButtonText;
        }

        private void set_56_OkDialog_CancelButtonText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.OkDialog)instance).CancelButtonText = (string)Value;
        }

        private object get_57_OkDialog_HasBackground(object instance)
        {
            return (bool)((global::CyraTra.App.Controls.OkDialog)instance).HasBackground;
        }

        private void set_57_OkDialog_HasBackground(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.OkDialog)instance).HasBackground = (bool)Value;
        }

        private object get_58_PasswordInputBox_Password(object instance)
        {
            return (string)((global::CyraTra.App.Controls.PasswordInputBox)instance).Password;
        }

        private void set_58_PasswordInputBox_Password(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.PasswordInputBox)instance).Password = (string)Value;
        }

        private object get_59_PasswordInputBox_IsPasswordReadOnly(object instance)
        {
            return (bool)((global::CyraTra.App.Controls.PasswordInputBox)instance).IsPasswordReadOnly;
        }

        private void set_59_PasswordInputBox_IsPasswordReadOnly(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.PasswordInputBox)instance).IsPasswordReadOnly = (bool)Value;
        }

        private object get_60_PasswordInputBox_PlaceholderText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.PasswordInputBox)instance).PlaceholderText;
        }

        private void set_60_PasswordInputBox_PlaceholderText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.PasswordInputBox)instance).PlaceholderText = (string)Value;
        }

        private object get_61_PasswordInputBox_MaxLength(object instance)
        {
            return (int)((global::CyraTra.App.Controls.PasswordInputBox)instance).MaxLength;
        }

        private void set_61_PasswordInputBox_MaxLength(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.PasswordInputBox)instance).MaxLength = (int)Value;
        }

        private object get_62_PasswordInputBox_IsPasswordVisible(object instance)
        {
            return (bool)((global::CyraTra.App.Controls.PasswordInputBox)instance).IsPasswordVisible;
        }

        private void set_62_PasswordInputBox_IsPasswordVisible(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.PasswordInputBox)instance).IsPasswordVisible = (bool)Value;
        }

        private object get_63_PasswordInputBox_InputForeground(object instance)
        {
            return (global::Microsoft.UI.Xaml.Media.Brush)((global::CyraTra.App.Controls.PasswordInputBox)instance).InputForeground;
        }

        private void set_63_PasswordInputBox_InputForeground(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.PasswordInputBox)instance).InputForeground = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }

        private object get_64_PasswordInputBox_PlaceholderForeground(object instance)
        {
            return (global::Microsoft.UI.Xaml.Media.Brush)((global::CyraTra.App.Controls.PasswordInputBox)instance).PlaceholderForeground;
        }

        private void set_64_PasswordInputBox_PlaceholderForeground(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.PasswordInputBox)instance).PlaceholderForeground = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }

        private object get_65_PasswordInputBox_EyeIconForeground(object instance)
        {
            return (global::Microsoft.UI.Xaml.Media.Brush)((global::CyraTra.App.Controls.PasswordInputBox)instance).EyeIconForeground;
        }

        private void set_65_PasswordInputBox_EyeIconForeground(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.PasswordInputBox)instance).EyeIconForeground = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }

        private object get_66_PrioritySelector_SelectedPriority(object instance)
        {
            return (global::CyraTra.App.Controls.PriorityType)((global::CyraTra.App.Controls.PrioritySelector)instance).SelectedPriority;
        }

        private void set_66_PrioritySelector_SelectedPriority(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.PrioritySelector)instance).SelectedPriority = (global::CyraTra.App.Controls.PriorityType)Value;
        }

        private object get_67_PrioritySelector_SelectedPriorityText(object instance)
        {
            return ((global::CyraTra.App.Controls.PrioritySelector)instance).SelectedPriorityText;
        }

        private object get_68_ThreeChoiceDialog_TitleText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).TitleText;
        }

        private void set_68_ThreeChoiceDialog_TitleText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).TitleText = (string)Value;
        }

        private object get_69_ThreeChoiceDialog_MessageText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).MessageText;
        }

        private void set_69_ThreeChoiceDialog_MessageText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).MessageText = (string)Value;
        }

        private object get_70_ThreeChoiceDialog_SubTitleText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).SubTitleText;
        }

        private void set_70_ThreeChoiceDialog_SubTitleText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).SubTitleText = (string)Value;
        }

        private object get_71_ThreeChoiceDialog_SubTitleVisibility(object instance)
        {
            return ((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).SubTitleVisibility;
        }

        private object get_72_ThreeChoiceDialog_PrimaryButtonText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).PrimaryButtonText;
        }

        private void set_72_ThreeChoiceDialog_PrimaryButtonText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).PrimaryButtonText = (string)Value;
        }

        private object get_73_ThreeChoiceDialog_SecondaryButtonText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).SecondaryButtonText;
        }

        private void set_73_ThreeChoiceDialog_SecondaryButtonText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).SecondaryButtonText = (string)Value;
        }

        private object get_74_ThreeChoiceDialog_CancelButtonText(object instance)
        {
            return (string)((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).CancelButtonText;
        }

        private void set_74_ThreeChoiceDialog_CancelButtonText(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).CancelButtonText = (string)Value;
        }

        private object get_75_ThreeChoiceDialog_HasBackground(object instance)
        {
            return (bool)((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).HasBackground;
        }

        private void set_75_ThreeChoiceDialog_HasBackground(object instance, object Value)
        {
            ((global::CyraTra.App.Controls.ThreeChoiceDialog)instance).HasBackground = (bool)Value;
        }

        private object get_76_MainWindow_NavigationFrame(object instance)
        {
            return ((global::CyraTra.App.MainWindow)instance).NavigationFrame;
        }

        private object get_77_MainWindow_OpenHelpCommand(object instance)
        {
            return ((global::CyraTra.App.MainWindow)instance).OpenHelpCommand;
        }

        private object get_78_MainWindow_OpenSettingCommand(object instance)
        {
            return ((global::CyraTra.App.MainWindow)instance).OpenSettingCommand;
        }

        private object get_79_D001Page_Model(object instance)
        {
            return ((global::CyraTra.App.Pages.D001.D001Page)instance).Model;
        }

        private object get_80_D002Page_Model(object instance)
        {
            return ((global::CyraTra.App.Pages.D002.D002Page)instance).Model;
        }

        private object get_81_D021Page_Model(object instance)
        {
            return ((global::CyraTra.App.Pages.D021.D021Page)instance).Model;
        }

        private object get_82_D021Page_CurrentPassword(object instance)
        {
            return ((global::CyraTra.App.Pages.D021.D021Page)instance).CurrentPassword;
        }

        private object get_83_D022Page_Model(object instance)
        {
            return ((global::CyraTra.App.Pages.D022.D022Page)instance).Model;
        }

        private object get_84_D022Page_CurrentPassword(object instance)
        {
            return ((global::CyraTra.App.Pages.D022.D022Page)instance).CurrentPassword;
        }

        private object get_85_PasswordChangeDialog_OkButtonText(object instance)
        {
            return (string)((global::CyraTra.App.D031.Controls.PasswordChangeDialog)instance).OkButtonText;
        }

        private void set_85_PasswordChangeDialog_OkButtonText(object instance, object Value)
        {
            ((global::CyraTra.App.D031.Controls.PasswordChangeDialog)instance).OkButtonText = (string)Value;
        }

        private object get_86_PasswordChangeDialog_CancelButtonText(object instance)
        {
            return (string)((global::CyraTra.App.D031.Controls.PasswordChangeDialog)instance).CancelButtonText;
        }

        private void set_86_PasswordChangeDialog_CancelButtonText(object instance, object Value)
        {
            ((global::CyraTra.App.D031.Controls.PasswordChangeDialog)instance).CancelButtonText = (string)Value;
        }

        private object get_87_ItemsRepeater_ItemTemplate(object instance)
        {
            return ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemTemplate;
        }

        private void set_87_ItemsRepeater_ItemTemplate(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemTemplate = (global::System.Object)Value;
        }

        private object get_88_ItemsRepeater_ItemsSource(object instance)
        {
            return (global::System.Object)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemsSource;
        }

        private void set_88_ItemsRepeater_ItemsSource(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemsSource = (global::System.Object)Value;
        }

        private object get_89_ItemsRepeater_Background(object instance)
        {
            return (global::Microsoft.UI.Xaml.Media.Brush)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).Background;
        }

        private void set_89_ItemsRepeater_Background(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).Background = (global::Microsoft.UI.Xaml.Media.Brush)Value;
        }

        private object get_90_ItemsRepeater_HorizontalCacheLength(object instance)
        {
            return (global::System.Double)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).HorizontalCacheLength;
        }

        private void set_90_ItemsRepeater_HorizontalCacheLength(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).HorizontalCacheLength = (global::System.Double)Value;
        }

        private object get_91_ItemsRepeater_ItemTransitionProvider(object instance)
        {
            return (global::Microsoft.UI.Xaml.Controls.ItemCollectionTransitionProvider)((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemTransitionProvider;
        }

        private void set_91_ItemsRepeater_ItemTransitionProvider(object instance, object Value)
        {
            ((global::Microsoft.UI.Xaml.Controls.ItemsRepeater)instance).ItemTransitionProvider = (global::Microsoft.UI.Xaml.Controls.ItemCollectionTransitionProvider)Value;
        }
    }
}
