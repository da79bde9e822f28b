/*
 * Holds a menu's name, the name of the script it belongs to, a default page fixed at construction,
 * and an observable, initially empty list of further pages that bound views can follow.
 */
using System.Collections.ObjectModel;

namespace TALLALIA.SMD
{
    public class SmdMenu
    {
        readonly ObservableCollection<SmdPage> _pages;
        readonly SmdPage _defaultPage;
        string _name;
        string _scriptName;

        public ObservableCollection<SmdPage> Pages
        {
            get { return _pages; }
        }

        public SmdPage DefaultPage
        {
            get { return _defaultPage; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string ScriptName
        {
            get { return _scriptName; }
            set { _scriptName = value; }
        }

        public SmdMenu(string scriptName, string name)
        {
            _scriptName = scriptName;
            _name = name;
            // The default page gets an empty name and is kept apart from Pages, so it is not in
            // that list unless someone adds it.
            _defaultPage = new SmdPage(string.Empty);
            _pages = new ObservableCollection<SmdPage>();
        }
    }
}
