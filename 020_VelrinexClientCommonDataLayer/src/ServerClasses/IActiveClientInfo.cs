/*
 * Describes the data of the active client. It covers identity and parent, postal address, e-mail
 * address and template, and a set of server connection settings. GetAdressText returns the address
 * as one text.
 */
using System;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    [UsedByPluginsAttribute]
    public interface IActiveClientInfo
    {

        Velrinex.Client.Common.ServerConnector.EnumActiveClientInfoTypeBase Type {get; set; }

        string GUID { get; set; }
        string ClientNumber { get; set; }
        string CompanyName { get; set; }


        string ShortName { get; set; }  //Anzeigenname (Mandantenkürzel)
        string Addition { get; set; }   //Zusatz
        string Parent { get; set; }
        string Adress { get; set; }
        string PostalCode { get; set; }
        string City { get; set; }
        string Country { get; set; }

        string EMail { get; set; }

        /// <summary>
        /// Server, Port, SSL, Username and Password form one connection setting, and the password
        /// is held as a plain string.
        /// </summary>
        string Server { get; set; }
        int Port { get; set; }
        bool SSL { get; set; }
        string Username { get; set; }
        string Password { get; set; }

        string EMailTemplate { get; set; }

        string GetAdressText();
    }
}
