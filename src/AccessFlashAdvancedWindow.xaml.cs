using System;
using System.Windows;

namespace BelvaRa
{
    public partial class AccessFlashAdvancedWindow : Window
    {
        /// <summary>
        /// Results the owner reads after ShowDialog returns true. Val1 is a byte count or offset
        /// for the read options and the interval in seconds for the new-data option. Val2 is set
        /// only for the from-to option.
        /// </summary>
        public ChunkTypes ReadType;
        public int Val1;
        public int Val2;

        public AccessFlashAdvancedWindow()
        {
            InitializeComponent();

            // Preselecting one option keeps a radio in the group checked, so the final else branch
            // is reached only for the new-data option.
            radioButtonReadLast.IsChecked = true;
        }

        private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// ReadType is assigned before the text is parsed. A non-numeric or out-of-range entry is
        /// reported here and leaves Val1 or Val2 at their previous values.
        /// </summary>
        private void AssignChunkType()
        {
            try
            {
                if (radioButtonReadLast.IsChecked == true)
                {
                    ReadType = ChunkTypes.Last;
                    Val1 = Convert.ToInt32(textBoxReadLast.Text);
                }
                else if (radioButtonReadFirst.IsChecked == true)
                {
                    ReadType = ChunkTypes.First;
                    Val1 = Convert.ToInt32(textBoxReadFirst.Text);
                }
                else if (radioButtonReadFrom.IsChecked == true)
                {
                    ReadType = ChunkTypes.From;
                    Val1 = Convert.ToInt32(textBoxReadFrom.Text);
                }
                else if (radioButtonReadFromTo.IsChecked == true)
                {
                    ReadType = ChunkTypes.FromTo;
                    Val1 = Convert.ToInt32(textBoxReadFromToFrom.Text);
                    Val2 = Convert.ToInt32(textBoxReadFromToTo.Text);
                }
                else
                {
                    ReadType = ChunkTypes.Default;
                    Val1 = Convert.ToInt32(textBoxReadInterval.Text);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Constants.ExceptionOccurred);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void buttonRead_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This is set before parsing, so the owner still sees true after a parse error has
                // been shown.
                this.DialogResult = true;
                AssignChunkType();
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = false;
                AssignChunkType();
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }
    }
}
