/*
 * Shows the about dialog. It fills the version label from the running assembly and offers a close
 * button and a mail link.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using Microsoft.Win32;
using System.Diagnostics;

namespace TALLALIA
{
	/// <summary>
	/// Interaction logic for AboutWindow.xaml
	/// </summary>
	public partial class AboutWindow : Window
	{
		#region Constructors

		public AboutWindow()
		{
			InitializeComponent();
			// ToString(4) prints all four version parts, e.g. 1.2.0.0.
			versionLabel.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString(4);
		}

		#endregion

		#region Event Handlers

		private void OnCloseButtonClicked(object sender, RoutedEventArgs e)
		{
			Close();
		}
		
		private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
		{
			// Opens a pre-addressed message with a set subject in the user's mail program.
			Process.Start(new ProcessStartInfo("mailto:author@mail.example?subject=TALLALIA"));
		}

		#endregion
	}
}
