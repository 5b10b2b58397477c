using System.Collections.Generic;
using System.Security;
using System.Text;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// An XML element with text children, as the connector sends the data of an action
    /// (AddNewLike).
    /// </summary>
    public class XmlElement
    {
        private readonly string name;
        private readonly List<KeyValuePair<string, object>> children = new List<KeyValuePair<string, object>>();

        public XmlElement(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Returns this so calls can be chained. Children keep the order of the calls, and
        /// duplicate names are all written.
        /// </summary>
        public XmlElement AddChild(string childName, object value)
        {
            children.Add(new KeyValuePair<string, object>(childName, value));
            return this;
        }

        public override string ToString()
        {
            StringBuilder xml = new StringBuilder("<" + name + ">");
            foreach (KeyValuePair<string, object> child in children)
                xml.Append("<" + child.Key + ">" + SecurityElement.Escape(child.Value?.ToString() ?? string.Empty) + "</" + child.Key + ">");
            return xml.Append("</" + name + ">").ToString();
        }
    }
}
