using System.Windows;
using System.Windows.Interop;

namespace RALROVO.Core.Extensibility
{
    /// <summary>
    /// Correction to be able to show a dialog
    /// as modal to any application without regard to its type
    /// </summary>
    public interface ICommonDialog
    {
        /// <summary>
        /// Displays a modal dialog box
        /// </summary>
        /// <returns>result of the dialog</returns>
        bool? ShowDialog();
    }
}
