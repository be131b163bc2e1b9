/*
 * Lists five ways to resolve a conflict, such as skipping or keeping both.
 */
namespace CyraTra.AppUI.D057.ViewModels
{
    public enum ConflictAction
    {
        Skip,
        SkipSame,
        UseLeft,
        UseRight,
        KeepBoth
    }
}
