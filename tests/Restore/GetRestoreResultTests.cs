/*
 * Asks for a restore result when no restore has been recorded, and expects no data and zero file
 * counts.
 */
using CyraTra.Restore.Models.Request;
using CyraTra.Restore.Services;
using Xunit;

namespace CyraTra.Tests.Restore;

[Collection("service database")]
public class GetRestoreResultTests
{
    [Fact]
    public async Task Result_BeforeAnyRestore_IsNotReady()
    {
        var resp = await new GetRestoreResult().Execute(new GetRestoreResultReq { TargetVolumn = "" });
        Assert.False(resp.isGetDataSuccess);
        Assert.Equal(0, resp.SuccessFileNum + resp.FailureFileNum);
    }
}
