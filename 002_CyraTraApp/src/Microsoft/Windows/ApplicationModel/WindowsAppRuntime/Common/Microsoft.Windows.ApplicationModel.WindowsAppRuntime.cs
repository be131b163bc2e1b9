using System.CodeDom.Compiler;
using Microsoft.Windows.ApplicationModel.DynamicDependency.BootstrapCS;

namespace Microsoft.Windows.ApplicationModel.WindowsAppRuntime.Common
{
    [GeneratedCode("Microsoft.WindowsAppSDK.Sdk", "1.8.0.260209001")]
    internal class AutoInitialize
    {
        [global::System.Runtime.CompilerServices.ModuleInitializerAttribute]
        internal static void InitializeWindowsAppSDK()
        {
            Microsoft.Windows.ApplicationModel.DynamicDependency.BootstrapCS.AutoInitialize.AccessWindowsAppSDK();
        }
    }
}

namespace Microsoft.Windows.ApplicationModel.DynamicDependency.BootstrapCS
{
    [GeneratedCode("Microsoft.WindowsAppSDK.Sdk", "1.8.0.260209001")]
    internal class AutoInitialize
    {
        internal static void AccessWindowsAppSDK()
        {
            uint majorMinorVersion = 65544;
            string? versionTag = "";
            var packageVersion = new PackageVersion(2251803120872128512);
            Bootstrap.InitializeOptions options = Options;
            int hr = 0;
            if (!Bootstrap.TryInitialize(
                majorMinorVersion,
                versionTag,
                packageVersion,
                options,
                out hr))
            {
                global::System.Environment.Exit(hr);
            }
        }

        internal static Bootstrap.InitializeOptions Options
        {
            get
            {
                return 0 | Bootstrap.InitializeOptions.OnPackageIdentity_NOOP;
            }
        }
    }
}
