/*
 * Base type for setting definitions; each derived type hides ConfigKey with its own key.
 */
namespace CyraTra.App.Configs;

public class IConfigDefine
{
    public const string ConfigKey = "";
}
