/*
 * Stores the app's appearance mode as a string under one key in the t_config table and applies it
 * to the main and splash windows. Mode 0 follows the system, 1 is light and 2 is dark.
 * InitOnStartup reads the stored value and writes 0 back when it is missing or outside 0 to 2.
 * SaveAndApply writes before applying. Each config read or write opens its own connection.
 */
using System;
using Microsoft.UI.Xaml;
using CyraTra.Common.DB.App;

namespace CyraTra.App.Util
{
    public static class ThemeMode
    {
        private const string Key = "appearance_mode";

        /// <summary>
        /// 起動時：DBから読み込んで両ウインドウに適用する
        /// （未保存または不正値の場合はシステム追従を保存する）
        /// </summary>
        public static void InitOnStartup()
        {
            // Example: a stored "3", a non-number or a missing row gives valid = false, so mode 0
            // is used and saved.
            bool valid = int.TryParse(GetConfig(Key), out var parsed) && parsed is 0 or 1 or 2;
            int mode = valid
                ? parsed
                : 0;
            if (!valid)
                SaveConfig(Key, mode.ToString());
            Apply(mode);
        }

        /// <summary>
        /// DB保存 + 両ウインドウ即時適用
        /// </summary>
        public static void SaveAndApply(int mode)
        {
            SaveConfig(Key, mode.ToString());
            Apply(mode);
        }

        /// <summary>
        /// 初期表示用：DBに保存されている値のみ返す。
        /// 未保存ならシステム追従(Default)を返す。
        /// </summary>
        public static ElementTheme GetConfiguredTheme()
        {
            // There is no range check here: a stored 5 maps to Default through the switch
            // fallback, and nothing is saved.
            if (!int.TryParse(GetConfig(Key), out var mode))
                return ElementTheme.Default;
            return ToElementTheme(mode);
        }

        /// <summary>
        /// SplashWindow と MainWindow に同一適用
        /// </summary>
        public static void Apply(int mode)
        {
            // Windows that do not exist yet are skipped by the null-conditional calls.
            App.MainWindow?.ApplyThemeMode(mode);
            App.SplashWindow?.ApplyThemeMode(mode);
        }

        /// <summary>
        /// ElementTheme に変換
        /// </summary>
        private static ElementTheme ToElementTheme(int mode) => mode switch
        {
            1 => ElementTheme.Light,
            2 => ElementTheme.Dark,
            _ => ElementTheme.Default,
        };

        //
        // -------- t_config テーブル用の DB接続ヘルパー --------
        //

        private static string GetConfig(string key)
        {
            using var conn = new AppDatabase(AppPaths.AppDbDirectory).CreateConnection();
            using var cmd = conn.CreateCommand();
            cmd.CommandText = "select value from t_config where key = @k";
            cmd.Parameters.AddWithValue("@k", key);
            // ExecuteScalar returns null when no row matches, and callers then fail int.TryParse.
            return cmd.ExecuteScalar()?.ToString();
        }

        private static void SaveConfig(string key, string value)
        {
            using var conn = new AppDatabase(AppPaths.AppDbDirectory).CreateConnection();
            using var cmdC = conn.CreateCommand();
            cmdC.CommandText = "select count(1) from t_config where key = @k";
            cmdC.Parameters.AddWithValue("@k", key);
            // The count decides between update and insert, so the key keeps one row.
            // Convert.ToInt64 accepts whatever numeric type the provider returns.
            var exists = Convert.ToInt64(cmdC.ExecuteScalar()) > 0;

            using var cmd = conn.CreateCommand();
            if (exists)
                cmd.CommandText = "update t_config set value = @v where key = @k";
            else
                cmd.CommandText = "insert into t_config (key, value) values(@k, @v)";
            cmd.Parameters.AddWithValue("@k", key);
            cmd.Parameters.AddWithValue("@v", value);
            cmd.ExecuteNonQuery();
        }
    }
}
