/*
 * Checks whether the current user may use a backup volume, by asking the service to verify the
 * owner, password and security question and answer. AuthenticateBackupAccessAsync skips the
 * service call when the user already owns the volume. When the volume lacks a password, question
 * or answer, it sends empty credentials and reports Success. Otherwise it loops through an input
 * dialog, AuthBackup and a retry dialog. AuthBackup sends the AS000002 request. When the answer is
 * Ok and ownership is being overwritten, it writes the usage mode from the service into AppConfig.
 */
using CyraTra.App.Configs;
using CyraTra.App.Controls;
using CyraTra.App.Helpers;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace CyraTra.App.Pages.D000.Helpers
{
    internal static class D000AuthHelper
    {
        /// <summary>
        /// Returns true only when the call completes, has a response and reports Ok. A failed call,
        /// a null response or any other result code returns false.
        /// </summary>
        internal static bool AuthBackup(
        Microsoft.UI.Xaml.XamlRoot xamlRoot,
        RpcChannel channel,
        string targetVolumn,
        string userSid,
        string password,
        string securityQuestion,
        string securityAnswer,
        bool overwriteOwner,
        string userGuid)
        {
            var req = new AS000002Request
            {
                TargetVolumn = targetVolumn,
                UserSid = userSid,
                Password = password,
                SecurityQuestion = securityQuestion,
                SecurityAnswer = securityAnswer,
                OverwriteOwner = overwriteOwner,
                UserGuid = userGuid
            };

            // ServiceCallUiHelper runs the call with the XamlRoot. A failure here is folded into
            // the same false result as wrong credentials.
            var result = ServiceCallUiHelper.Execute(channel, client => client.AS000002(req), xamlRoot);

            if (!result.IsSuccess || result.Response == null)
            {
                return false;
            }
            var asResult = result.Response;
            if (asResult.Result == AS000002Response.Types.Result.Ok)
            {
                // The usage mode is saved only when ownership is overwritten. A plain
                // authentication leaves AppConfig unchanged.
                if (overwriteOwner)
                {
                    SetPCUsage(asResult.Usage);
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        private static void SetPCUsage(AS000002Response.Types.Usage value)
        {

#pragma warning disable CS8604 // Existence of null reference argument is possible.
            Trace.WriteLine($"AuthBackup(): SetPCUsage {value.ToString()}");

            // Private is stored as "1" and every other usage value as "2". The value is read back
            // below only for tracing.
            AppConfig.Instance.SetValue<UsageMode>(
            value == AS000002Response.Types.Usage.Private ? "1" : "2");
            string check = AppConfig.Instance.GetValue<UsageMode>();
            Trace.WriteLine($"AuthBackup(): GetPCUsage in AppConfig {check}");
#pragma warning restore CS8604
        }
        internal static async Task<BackupAuthResult> AuthenticateBackupAccessAsync(
        Microsoft.UI.Xaml.XamlRoot xamlRoot,
        RpcChannel channel,
        AS000001Response.Types.Volumn targetVolumn,
        string userSid,
        bool overwriteOwner,
        string userGuid,
        string exitButtonText)
        {
            // A matching owner SID returns at once with no service call, so no usage mode is saved
            // here even when overwriteOwner is set.
            if (targetVolumn.BackupOwnerSid == userSid)
            {
                return BackupAuthResult.Success;
            }

            if (!targetVolumn.HasBackupPassword || !targetVolumn.HasBackupSecurityQuestion || !targetVolumn.HasBackupSecurityAnswer)
            {
                // The call's boolean result is discarded, so Success is returned whatever the
                // service answers.
                _ = D000AuthHelper.AuthBackup(xamlRoot, channel, targetVolumn.VolumnName, userSid, string.Empty, string.Empty, string.Empty, overwriteOwner, userGuid);
                return BackupAuthResult.Success;
            }

            // The loop ends only through a return: on success, on a cancelled input or on an exit
            // chosen in the retry dialog.
            while (true)
            {
                var inputResult = await CyraTra.AppUI.D025.UI_D025.ShowAsync(
                    xamlRoot,
                    ConstValue.SecurityQuestions,
                    initialSecurityQuestion: targetVolumn.BackupSecurityQuestion);

                if (!inputResult.Success)
                {
                    return BackupAuthResult.InputCanceled;
                }

                // This is captured before the call so the retry dialog can be built for whether a
                // password was typed.
                var hasPasswordInput = !string.IsNullOrWhiteSpace(inputResult.Password);
                if (D000AuthHelper.AuthBackup(
                    xamlRoot,
                    channel,
                    targetVolumn.VolumnName,
                    userSid,
                    inputResult.Password,
                    inputResult.SecurityQuestion ?? string.Empty,
                    inputResult.SecurityAnswer ?? string.Empty,
                    overwriteOwner,
                    userGuid))
                {
                    return BackupAuthResult.Success;
                }

                var retryResult = await D000DialogHelper.CreateAuthRetryDialog(
                    xamlRoot,
                    hasPasswordInput,
                    exitButtonText).ShowDialogAsync();

                // Any retry result other than OK ends with ExitRequested. OK shows the input
                // dialog again.
                if (retryResult != ConfirmDialog.Result.OK)
                {
                    return BackupAuthResult.ExitRequested;
                }
            }
        }
    }
}
