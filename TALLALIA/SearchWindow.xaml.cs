/*
 * Provides a search window that raises TextSearched with the entered text and the case option when
 * the search button is clicked or Return is pressed in the search box; closing only hides it, so
 * the same window and its text are reused.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace TALLALIA
{
    public class SearchEventArgs : EventArgs
    {
        private readonly bool _ignoreCase;
        private readonly string _text;

        public SearchEventArgs(string text, bool? ignoreCase)
        {
            _text = text;
            // A CheckBox's IsChecked is a nullable bool; null counts as case-sensitive.
            _ignoreCase = ignoreCase ?? false;
        }

        public SearchEventArgs(string text, bool ignoreCase)
        {
            _text = text;
            _ignoreCase = ignoreCase;
        }

        public string Text
        {
            get { return _text; }
        }

        public bool IgnoreCase
        {
            get { return _ignoreCase; }
        }
    }

    public delegate void SearchEventHandler(object sender, SearchEventArgs args);

    /// <summary>
    ///   Interaction logic for SearchWindow.xaml
    /// </summary>
    public partial class SearchWindow : Window
    {
        public SearchWindow()
        {
            InitializeComponent();
        }

        public event SearchEventHandler TextSearched;

        private void OnSearchButtonClicked(object sender, RoutedEventArgs e)
        {
            // Copied to a local so that a handler removed on another thread between the check and
            // the call cannot cause a call through null.
            SearchEventHandler handler = TextSearched;
            if (handler != null)
            {
                handler(this, new SearchEventArgs(searchedText.Text, ignoreCase.IsChecked));
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }

        private void OnSearchBoxKeyDownPreviewed(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Reuses the click handler, passing the key event as the routed arguments;
                // e.Handled is left false.
                OnSearchButtonClicked(this, e);
            }
        }
    }
}
