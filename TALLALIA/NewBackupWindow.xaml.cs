/*
 * Dialog that asks for a backup comment. The caller reads Comment after ShowDialog returns true.
 */
using System.Windows;
using System.Windows.Controls;

namespace TALLALIA
{
	/// <summary>
	/// Interaction logic for NewBackupWindow.xaml
	/// </summary>
	public partial class NewBackupWindow : Window
	{
		#region Constructors
		public NewBackupWindow()
		{
			InitializeComponent();
		}
		#endregion

		#region Properties

		public string Comment
		{
			get { return comment.Text; }
		}

		#endregion

		#region Event handlers

		private void ConfirmClicked(object sender, RoutedEventArgs e)
		{
			// DialogResult can be set only on a window opened with ShowDialog, and it becomes that
			// call's return value.
			DialogResult = true;
			Close();
		}

		private void CancelClicked(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		#endregion
	}
}
