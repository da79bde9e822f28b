namespace TALLALIA
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class NavigationWindow : UserControl
    {
        /// <summary>
        /// Declared for item selection; no code in this class raises it.
        /// </summary>
        public event EventHandler ItemSelected;

        /// <summary>
        /// Attached to every TreeViewItem by the XAML item style.
        /// </summary>
        private void OnItemDoubleClicked( object sender, MouseButtonEventArgs e )
        {

        }

        public NavigationWindow()
        {
            this.InitializeComponent();
        }
    }
}
