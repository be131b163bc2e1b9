/*
 * Immutable record for one restorable file or folder entry.
 */
namespace CyraTra.AppUI.D055.Models;

public record RestorableFile(
    string FullPath,
    string Name,
    bool IsRoot,
    bool IsFolder,
    RestoreSelectionState CheckState,
    int ID);
