/*
 * Names the usage_mode setting, which is stored as the string 1 or 2.
 */
namespace CyraTra.App.Configs;

public class UsageMode: IConfigDefine
{
    public new const string ConfigKey = "usage_mode";
    public const string Private = "1";
    public const string Business = "2";
}
