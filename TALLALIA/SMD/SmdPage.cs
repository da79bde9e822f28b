/*
 * Holds a page's name, set at construction and changeable afterwards through Name.
 */
namespace TALLALIA.SMD
{
    public class SmdPage
    {
        string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public SmdPage(string name)
        {
            _name = name;
        }
    }
}
