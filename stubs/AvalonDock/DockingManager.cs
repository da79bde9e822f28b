// Stand-in for the Dirkster.AvalonDock library (AvalonDock.DockingManager), which NuGet does not
// serve here: written from TALLALIA's calls. It shows a strip of document tabs (each with a close
// button) over the active document; the documents' elements are its own children.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using AvalonDock.Layout;

namespace AvalonDock
{
    [ContentProperty("Layout")]
    public class DockingManager : Grid
    {
        private readonly WrapPanel _tabs = new WrapPanel();
        private LayoutRoot _layout;
        private LayoutContent _shownContent;

        public DockingManager()
        {
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition());
            Children.Add(_tabs);
        }

        /// <summary>Raised when another document becomes the active one.</summary>
        public event EventHandler ActiveContentChanged;

        public LayoutRoot Layout
        {
            get { return _layout; }
            set
            {
                _layout = value;
                _layout.ActiveContentChanged += (sender, e) => Refresh();
                // Only the panes already in the root panel when Layout is set are watched, and the
                // tab strip shows one pane's documents; the library follows changes to the whole
                // layout.
                foreach (LayoutDocumentPane pane in _layout.RootPanel.Children)
                    pane.Children.CollectionChanged += (sender, e) => OnDocumentsChanged(pane, e);
            }
        }

        private void OnDocumentsChanged(LayoutDocumentPane pane, NotifyCollectionChangedEventArgs e)
        {
            foreach (LayoutContent removed in e.OldItems ?? new LayoutContent[0])
            {
                Children.Remove((UIElement)removed.Content);
                if (_layout.ActiveContent == removed)
                    _layout.ActiveContent = pane.Children.LastOrDefault();
            }
            foreach (LayoutContent added in e.NewItems ?? new LayoutContent[0])
            {
                var element = (UIElement)added.Content;
                SetRow(element, 1);
                Children.Add(element);
            }
            _tabs.Children.Clear();
            foreach (LayoutContent content in pane.Children)
            {
                var tab = new DockPanel { Margin = new Thickness(0, 0, 4, 0) };
                var close = new Button { Content = "x" };
                // The close button removes the document from its pane directly, without the
                // DocumentClosing and DocumentClosed events that the library's DockingManager
                // raises.
                close.Click += (sender, args) => pane.Children.Remove(content);
                var title = new Button { Content = content.Title };
                title.Click += (sender, args) => _layout.ActiveContent = content;
                tab.Children.Add(close);
                tab.Children.Add(title);
                DockPanel.SetDock(close, Dock.Right);
                _tabs.Children.Add(tab);
            }
            Refresh();
        }

        private void Refresh()
        {
            foreach (UIElement element in Children.OfType<UIElement>().Where(c => c != _tabs))
                element.Visibility = _layout.ActiveContent != null && _layout.ActiveContent.Content == element ? Visibility.Visible : Visibility.Collapsed;
            if (_shownContent == _layout.ActiveContent)
                return;
            _shownContent = _layout.ActiveContent;
            ActiveContentChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
