/*
 * A modal picker dialog: the constructor fills a list box with the given file names, each button
 * closes the dialog by setting DialogResult, and SelectedFiles then reports what was chosen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace OPCServerConfigurator
{
    /// <summary>
    /// Interaction logic for OpenSolution.xaml
    /// </summary>
    public partial class OpenSolution : Window
    {
        public IList SelectedFiles
        {
            get
            {
                // Only the open button yields the list box selection; cancel or any other close
                // gives an empty list.
                if (DialogResult == true)
                    return listBoxFiles.SelectedItems;
                else
                    return new List<string>();
            }
        }

        public OpenSolution(List<string> files, bool multiselect)
        {
            InitializeComponent();

            // All is used just for its side effect: the lambda always returns true, so every name
            // is added in order.
            files.All(f => { listBoxFiles.Items.Add(f); return true; });
            listBoxFiles.SelectionMode = multiselect ?
                SelectionMode.Multiple : SelectionMode.Single;
        }

        private void ButtonStorno_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void ButtonOpen_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
