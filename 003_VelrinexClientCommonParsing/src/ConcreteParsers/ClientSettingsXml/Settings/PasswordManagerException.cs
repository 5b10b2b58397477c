/*
 * Wraps one Exception element that pairs a username with a server. Both values are string
 * properties backed by XElementProperty wrappers bound to the element passed in. Missing values
 * are read through converters with an empty-string default.
 */
using System.Xml.Linq;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml.Settings
{
    public class PasswordManagerException : XElementContainerBase
    {
        #region Fields

        private readonly XElementProperty<string> _usernameProperty;
        private readonly XElementProperty<string> _serverProperty;

        #endregion

        #region Constructor

        public PasswordManagerException(XElement rootXml)
            : base(rootXml)
        {
            // The wrappers are built from the rootXml argument itself, the same element that is
            // handed to the base constructor.
            _usernameProperty = new XElementProperty<string>(rootXml, @"Username", DefaultConverters.ConvertStringSafe(""));
            _serverProperty = new XElementProperty<string>(rootXml, @"Server", DefaultConverters.ConvertStringSafe(""));
        }

        #endregion

        #region Properties

        public string Username
        {
            get => _usernameProperty.Value;
            set => _usernameProperty.Value = value;
        }
        public string Server
        {
            get => _serverProperty.Value;
            set => _serverProperty.Value = value;
        }

        #endregion

        /// <summary>
        /// C holds the expected element name. PMSettingsXmlHelpers.CreateInstance uses the same tag
        /// when it creates a new instance.
        /// </summary>
        public static class C
        {
            public const string RootXmlTagName = @"Exception";
        }
    }
}
