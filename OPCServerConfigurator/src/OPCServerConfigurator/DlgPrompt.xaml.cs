/*
 * A modal prompt whose ResponseText reads and writes the text box directly; OK sets DialogResult
 * to true, which closes a window opened with ShowDialog.
 */
using System.Windows;

namespace OPCServerConfigurator
{
    /// <summary>
    /// Interaction logic for DlgPrompt.xaml
    /// </summary>
    public partial class DlgPrompt : Window
    {
        public string ResponseText
        {
            get { return textBoxResponse.Text; }
            set { textBoxResponse.Text = value; }
        }

        public DlgPrompt()
        {
            InitializeComponent();
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
