/*
 * Wraps a single EWS service that points at the given server URL and signs in with the user name
 * and password; messages reuse it.
 */
using System;
using Microsoft.Exchange.WebServices.Data;

namespace Velrinex.Client.Windows.Mail;

public class ExchangeServerConnection {
	public ExchangeServerConnection(string url, string userName, string password) {
		var service = new ExchangeService(ExchangeVersion.Exchange2010);
		service.Url = new Uri(url);
		service.Credentials = new WebCredentials(userName, password);
		Service = service;
	}

	public ExchangeService Service { get; }
}
