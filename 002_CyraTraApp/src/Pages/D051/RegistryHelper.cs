using Microsoft.Win32;

namespace CyraTra.App.Pages.D051;

/// <summary>
/// 復元先の判断に使うこの PC の情報 (レジストリ)。
/// </summary>
public static class RegistryHelper
{
    /// <summary>PC の種類 (HKLM\SOFTWARE\CALTETIX\BU の TYPE) が書かれている、この製品の対象の PC か</summary>
    public static bool IsPCTypeSupported()
    {
        using var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CALTETIX\BU");
        return key?.GetValue("TYPE") != null;
    }

    /// <summary>バックアップした PC の SKU がこの PC の SKU (BIOS の SystemSKU) と同じか。どちらかが分からなければ同じとみなす</summary>
    public static bool IsSameSystemSKU(string? backupSku)
    {
        using var key = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\BIOS");
        var sku = key?.GetValue("SystemSKU") as string;
        return string.IsNullOrEmpty(backupSku) || string.IsNullOrEmpty(sku) || string.Equals(sku, backupSku, StringComparison.OrdinalIgnoreCase);
    }
}
