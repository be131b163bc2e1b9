namespace CyraTra.Common.CommonValue;


/// <summary>
/// 共通で使用する定数
/// </summary>
public static class CommonValue
{
    /// <summary>
    /// IDが見つからなかったときの比較対象用値　NULLはぶった切るので使わない
    /// </summary>
    public const long NOT_FOUND_ID_LONG = -1L;

    /// <summary>
    /// 日時情報無しの比較対象用値
    /// </summary>
    public const long NO_TIME_VALUE = 0L;

    /// <summary>
    /// 空文字でも通るハッシュ値（No Hash Value）
    /// </summary>
    public const string NO_HASH_VALUE = "0";

    /// <summary>
    /// 拡張子が無かったときの代替文字
    /// </summary>
    public const string NO_EXTENSION_NAME = "なし";

    /// <summary>
    /// ディレクトリリストの初期容量
    /// </summary>
    public const int DIRECTORY_LIST_INIT_CAPACITY = 10;
}


/// <summary>
/// 604800000 ms is 7 × 24 × 60 × 60 × 1000, which is one week in milliseconds.
/// </summary>
public static class ConstGA4
{
    /// <summary>
    /// バックアップ情報取得間隔 long型
    /// </summary>
    public const long SendGa4BKInfoInterval = 604800000; // 1 week
}
