using System.CodeDom.Compiler;

namespace Microsoft.WindowsAppSDK.Runtime.Packages
{
    [GeneratedCode("Microsoft.WindowsAppSDK.Sdk", "1.8.209")]
    internal class Framework
    {
        internal const string PackageFamilyName = "Microsoft.WindowsAppRuntime.1.8_8wekyb3d8bbwe";
    }

    [GeneratedCode("Microsoft.WindowsAppSDK.Sdk", "1.8.209")]
    internal class Main
    {
        internal const string PackageFamilyName = "MicrosoftCorporationII.WinAppRuntime.Main.1.8_8wekyb3d8bbwe";
    }

    [GeneratedCode("Microsoft.WindowsAppSDK.Sdk", "1.8.209")]
    internal class Singleton
    {
        internal const string PackageFamilyName = "MicrosoftCorporationII.WinAppRuntime.Singleton_8wekyb3d8bbwe";
    }
}

namespace Microsoft.WindowsAppSDK.Runtime.Packages.DDLM
{
    [GeneratedCode("Microsoft.WindowsAppSDK.Sdk", "1.8.209")]
    internal class X86
    {
        internal const string PackageFamilyName = "Microsoft.WinAppRuntime.DDLM.8000.770.947.0-x8_8wekyb3d8bbwe";
    }

    [GeneratedCode("Microsoft.WindowsAppSDK.Sdk", "1.8.209")]
    internal class X64
    {
        internal const string PackageFamilyName = "Microsoft.WinAppRuntime.DDLM.8000.770.947.0-x6_8wekyb3d8bbwe";
    }

    [GeneratedCode("Microsoft.WindowsAppSDK.Sdk", "1.8.209")]
    internal class Arm64
    {
        internal const string PackageFamilyName = "Microsoft.WinAppRuntime.DDLM.8000.770.947.0-a6_8wekyb3d8bbwe";
    }
}
