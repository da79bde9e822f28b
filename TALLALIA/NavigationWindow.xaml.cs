namespace TALLALIA
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class NavigationWindow : UserControl
    {
        /// <summary>
        /// Raised when an item is double-clicked; the sender is the item's Tag.
        /// </summary>
        public event EventHandler ItemSelected;

        /// <summary>
        /// Attached to every TreeViewItem by the XAML item style. Each item the double-click lands
        /// in raises it, so only the selected one, the one clicked, is passed on.
        /// </summary>
        private void OnItemDoubleClicked( object sender, MouseButtonEventArgs e )
        {
            var item = (TreeViewItem)sender;
            if (item.IsSelected && ItemSelected != null)
                ItemSelected(item.Tag, EventArgs.Empty);
        }

        public NavigationWindow()
        {
            this.InitializeComponent();
        }
    }
}
