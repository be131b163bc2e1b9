/*
 * Sends a text message to the service's history through the AS000003 call. Also supplies fixed
 * Japanese user-facing messages for backup drive conditions. Some messages put the volume name
 * before the text. The getters are plain string builders with no state.
 */
using Google.Protobuf.WellKnownTypes;
using CyraTra.App.Helpers;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using static CyraTra.Common.Network.Message.App2Service;


namespace CyraTra.App.Pages.D000.Helpers
{
    class D000HistoryHelper
    {
        public static void SendMessageToHistory(RpcChannel channel, string message)
        {
            // The response from Execute is discarded, so the caller is not told whether the
            // message reached the history.
            ServiceCallUiHelper.Execute(channel, client =>
            {
                return client.AS000003(new AS000003Request
                {
                    Message = message
                });

            });

        }

        public static string GetNoBackupDirveMessage()
        {
            return "バックアップを保存できるドライブがありません。\n外付けメディアなどの保存先を接続してからもう一度アプリを起動し直してください。";
        }
        public static string GetBackupTargetDriveNotFoundMessage()
        {
            return "バックアップの保存先に指定していたドライブが見つかりません。";

        }
        /// <summary>
        /// The volume name is joined directly to the text with no separator, so a null name leaves
        /// only the fixed text.
        /// </summary>
        public static string GetBackupVolumnIsLockedMessage(string volumnName)
        {
            return volumnName + "は暗号ロックされています。\nLAVIEスマートバックアップで利用したい場合はロック解除してください。";

        }
        public static string GetBackupVolumnIsReadonlyMessage(string volumnName)
        {
            return volumnName + "が読み取り専用になっています。\nこのドライブをLAVIEスマートバックアップで利用したい場合はライトプロテクトを外してください。";
        }
        public static string GetBackupVolumnIsBrokenMessage(string volumnName)
        {
            return volumnName + "で異常を検出しました。\nこのドライブはバックアップファイルの保存先に選択できません。";
        }
        public static string GetBackupVolumnPermissionErrorMessage(string volumnName)
        {
            return volumnName + "にバックアップファイルが存在しますが、アクセスできませんでした。";

        }
    }
}
