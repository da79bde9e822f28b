// Stand-in for the Dirkster.AvalonDock library (AvalonDock.Layout), which NuGet does not serve here:
// written from TALLALIA's calls, with only the members it uses.
using System;
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace AvalonDock.Layout
{
    /// <summary>A document or pane content: its title and the element it shows.</summary>
    public abstract class LayoutContent
    {
        public string Title { get; set; }

        public object Content { get; set; }
    }

    /// <summary>A document of the docking manager.</summary>
    public class LayoutDocument : LayoutContent
    {
    }

    /// <summary>The pane that holds the documents.</summary>
    [ContentProperty("Children")]
    public class LayoutDocumentPane
    {
        private readonly ObservableCollection<LayoutContent> _children = new ObservableCollection<LayoutContent>();

        public ObservableCollection<LayoutContent> Children
        {
            get { return _children; }
        }
    }

    /// <summary>A panel of panes.</summary>
    [ContentProperty("Children")]
    public class LayoutPanel
    {
        private readonly ObservableCollection<LayoutDocumentPane> _children = new ObservableCollection<LayoutDocumentPane>();

        public ObservableCollection<LayoutDocumentPane> Children
        {
            get { return _children; }
        }
    }

    /// <summary>The layout's root: its panel and the active content.</summary>
    [ContentProperty("RootPanel")]
    public class LayoutRoot
    {
        private LayoutContent _activeContent;

        internal event EventHandler ActiveContentChanged;

        public LayoutPanel RootPanel { get; set; }

        public LayoutContent ActiveContent
        {
            get { return _activeContent; }
            set
            {
                _activeContent = value;
                ActiveContentChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
