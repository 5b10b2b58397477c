/*
 * Holds one filter option as a name and a caption, plus an optional tag object. All three
 * properties stay settable after construction.
 */
namespace Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Utility
{
    public class FilterType
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _caption;
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        private object _tag;
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }


        /// <summary>
        /// Tag is set explicitly to null, so this matches calling the three-argument constructor
        /// with a null tag.
        /// </summary>
        public FilterType(string name, string caption)
        {
            Name = name;
            Caption = caption;
            Tag = null;
        }

        public FilterType(string name, string caption, object tag)
        {
            Name = name;
            Caption = caption;
            Tag = tag;
        }
    }
}
