/*
 * Names the appearance_mode setting, which is stored as the string 0, 1 or 2.
 */
namespace CyraTra.App.Configs;

public class AppearanceMode: IConfigDefine
{
    public new const string ConfigKey = "appearance_mode";
    public const string Default = "0";
    public const string Dark = "1";
    public const string Light = "2";
}
