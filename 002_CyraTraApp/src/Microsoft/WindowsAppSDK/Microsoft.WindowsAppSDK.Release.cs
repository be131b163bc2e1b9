using System.CodeDom.Compiler;

namespace Microsoft.WindowsAppSDK
{
    [GeneratedCode("Microsoft.WindowsAppSDK.Sdk", "1.8.209")]
    internal class Release
    {
        internal const ushort Major = 1;
        internal const ushort Minor = 8;
        internal const ushort Patch = 209;
        internal const uint MajorMinor = 65544; // 0x00010008
        internal const string Channel = "stable";
        internal const string VersionTag = "";
        internal const string VersionShortTag = "";
        internal const string FormattedVersionTag = "";
        internal const string FormattedVersionShortTag = "";
    }
}
