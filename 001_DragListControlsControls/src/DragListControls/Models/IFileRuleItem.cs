/*
 * Declares a rule item's editable category, ordering, extensions and active flag, plus read-only
 * removability, with change notifications.
 */
using System.ComponentModel;

namespace DragListControls.Models;
public interface IFileRuleItem : INotifyPropertyChanged
{
    string CategoryName { get; set; }
    bool IsNewestFirst { get; set; }
    string Extensions { get; set; }
    bool IsActive { get; set; }
    bool Removable { get; }
}
