// Stand-in for the Dirkster.AvalonDock library (AvalonDock.Layout), which NuGet does not serve here:
// written from TALLALIA's calls, with only the members it uses.
namespace AvalonDock.Layout
{
    /// <summary>A document of the docking manager: its title and the element it shows.</summary>
    public class LayoutDocument
    {
        public string Title { get; set; }
    }
}
