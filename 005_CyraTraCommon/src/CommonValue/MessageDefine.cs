namespace CyraTra.Common.CommonValue;

/// <summary>
/// 画面メッセージ
/// </summary>
public static class DialogMessage
{
    /// <summary> 保存ボタンラベル </summary>
    public const string OkButtonText = "はい";

    /// <summary> キャンセルボタンラベル </summary>
    public const string CancelButtonText = "いいえ";

    /// <summary> タイトルラベル </summary>
    public const string StartBackupConfirm_TitleText = "バックアップ開始の確認";

    /// <summary> メッセージラベル </summary>
    public const string StartBackupConfirm_MessageText = "バックアップを開始しますか？\n\n※ 「はい」を押すと画面が閉じ、自動的にバックアップが始まります。\n※ バックアップの設定はいつでも確認、変更できます。";

    /// <summary> メッセージラベル </summary>
    public const string StartBackupWithoutPasswordConfirm_MessageText = "パスワードを設定しないと、他のユーザーによる設定変更やファイル復元を防止できませんが、このままバックアップを開始しますか？\n\n※ 「はい」を押すと画面が閉じ、自動的にバックアップが始まります。\n※ パスワードやバックアップの設定はいつでも確認、変更できます。";
}

/// <summary>
/// エラー画面やそのほか用
/// </summary>
public static class ErrorMessage
{
    /// <summary> アクセス権限なし / 解決策 / あり  </summary>
    public const string NoPermissionAccessDrive_Solution =
        "ホーム画面から「バックアップの設定」を選び、そのまま「設定を保存する」を選ぶと、再度バックアップが実行され、アクセス権限の問題を解決できる場合があります。";

    /// <summary>  ファイルなし / 解決策 / あり </summary>
    public const string NotFoundBKDrive_Solution =
        "以下を確認してください。\n" +
        "  1.バックアップ先のドライブが接続されているか\n" +
        "  2.バックアップ先のドライブレターを変更していないか\n" +
        "  3.バックアップ先のドライブをエクスプローラーで開けるか\n\n" +
        "未接続であればバックアップ先ドライブを接続したり、接続済みであればドライブレターを戻したりドライブを再接続したりして正常化すると、自動でバックアップが実行されます。\n\n" +
        "ホーム画面から「バックアップの設定」を選び、バックアップ先のドライブを変更することもできます。";
}
