/*
 * Runs GetRestoreFileList against a BackupVolume. With the right password, only directories that
 * have files are listed. A wrong password with the right security answer still succeeds. A wrong
 * answer yields PasswordIncorrect with no folders and a history entry, and a volume with no
 * question set refuses a wrong password outright. List always sends IsDontUsePassword false and a
 * fresh RestoreTaskState.
 */
using CyraTra.Restore.Models.Request;
using CyraTra.Restore.Models.Responses;
using CyraTra.Restore.Services;
using Xunit;
using Dir = CyraTra.Common.DB.Backup.Directory;

namespace CyraTra.Tests.Restore;

[Collection("service database")]
public class GetRestoreFileListTests
{
    static Task<GetRestoreFileListResp> List(BackupVolume vol, string password, string question = "", string answer = "") =>
        new GetRestoreFileList().Execute(new RestoreTaskState(), new GetRestoreFileListReq
        { TargetVolumn = vol.Volume, Password = password, IsDontUsePassword = false, Question = question, Answer = answer });

    [Fact]
    public async Task FileList_WithPassword_WithSecurityAnswer_AndWrongPassword_WithNoQuestionSet()
    {
        using var vol = new BackupVolume();
        long desktop = vol.AddDirectory(Dir.DirectoryTypeEnum.Desktop, "C:\\Users\\u\\Desktop");
        long file = vol.AddFile(desktop, "C:\\Users\\u\\Desktop\\a.txt", 3);
        vol.AddDirectory(Dir.DirectoryTypeEnum.Music, "C:\\Users\\u\\Music"); // no files: not listed

        var ok = await List(vol, "pw");
        Assert.Equal(GetRestoreFileListResp.ResultCode.Success, ok.Result);
        Assert.True(ok.IsSuccess);
        var folder = Assert.Single(ok.Folder);
        // The expected name is the library's display name for the Desktop directory type, not the
        // directory's original path.
        Assert.Equal(("デスクトップ", true), (folder.FolderName, folder.IsComplete));
        Assert.Equal((file, 3L), (folder.File.Single().FileId, folder.File.Single().FileSize));
        // BackupSourceVolume and SystemSku come from the BackupInfo row the volume wrote, and
        // TargetDisk echoes the requested volume.
        Assert.Equal(("C:\\", vol.Volume, "sku"), (ok.BackupSourceVolume, ok.TargetDisk, ok.SystemSku));

        Assert.Equal(GetRestoreFileListResp.ResultCode.Success, (await List(vol, "bad", "q", "a")).Result);

        long before = vol.LastHistoryId();
        var wrong = await List(vol, "bad", "q", "bad");
        Assert.Equal(GetRestoreFileListResp.ResultCode.PasswordIncorrect, wrong.Result);
        Assert.Empty(wrong.Folder);
        // before is read just ahead of the failing call, so only messages logged by that call are
        // searched.
        Assert.Contains(vol.HistoryMessagesSince(before), m => m.Contains("パスワード"));

        using var noQuestion = new BackupVolume(question: "", answer: "");
        Assert.Equal(GetRestoreFileListResp.ResultCode.PasswordIncorrect, (await List(noQuestion, "bad")).Result);
    }
}
