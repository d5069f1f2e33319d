/*
 * Code-behind for a resource dictionary whose hyperlinks open their target through the shell's
 * ShellExecute. Exceptions from the call are ignored, and the event is marked handled so WPF does
 * not navigate itself.
 */
using System.Windows;
using System;
using System.Runtime.InteropServices;

namespace Resources
{
    public partial class AboutDialogOptionalContent : ResourceDictionary
    {
        public AboutDialogOptionalContent()
        {
            InitializeComponent();
        }

        [DllImport("shell32.dll")]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                ShellExecute(IntPtr.Zero, "open", e.Uri.AbsoluteUri, "", "", 4);
            }
            catch { }
            e.Handled = true;
        }
    }
}
