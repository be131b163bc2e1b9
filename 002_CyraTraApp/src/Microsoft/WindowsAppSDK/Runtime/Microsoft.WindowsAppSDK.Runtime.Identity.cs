using System.CodeDom.Compiler;

namespace Microsoft.WindowsAppSDK.Runtime
{
    [GeneratedCode("Microsoft.WindowsAppSDK.Sdk", "1.8.209")]
    internal class Identity
    {
        internal const string Publisher = "CN=Microsoft Corporation, O=Microsoft Corporation, L=Redmond, S=Washington, C=US";
        internal const string PublisherId = "8wekyb3d8bbwe";
    }

    [GeneratedCode("Microsoft.WindowsAppSDK.Sdk", "1.8.209")]
    internal class Version
    {
        internal const ushort Major = 8000;
        internal const ushort Minor = 770;
        internal const ushort Build = 947;
        internal const ushort Revision = 0;
        internal const ulong UInt64 = 2251803120872128512; // 0x1F30033900000000
        internal const string DotQuadString = "8000.770.947.0";
    }
}
