/*
 * Builds a detached PasswordManagerException around a fresh Exception element, the same tag as
 * PasswordManagerException.C.RootXmlTagName, and sets Username and Server through its wrapper
 * properties.
 */
using System.Xml.Linq;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml.Settings
{
    public abstract class PMSettingsXmlHelpers
    {
        public static PasswordManagerException CreateInstance(string username, string server)
        {
            return new PasswordManagerException(new XElement(@"Exception"))
            {
                Username = username,
                Server = server
            };
        }
    }
}
