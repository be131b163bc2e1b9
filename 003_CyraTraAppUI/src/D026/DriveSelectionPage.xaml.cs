/*
 * Lists the three outcomes of drive selection: OK, Cancel or Exit.
 */
using CyraTra.AppUI.Services.DiskInfo.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace CyraTra.AppUI.D026
{
    public enum DriveSelectionResult
    {
        OK,
        Cancel,
        Exit
    }
}
