/*
 * Enum of two mail server kinds: EmstSMTP as 0 and EmstIMAP as 1.
 */
namespace Velrinex.Client.Windows.Basics.Mail;

public enum MailServerType
{
	EmstSMTP = 0,
	EmstIMAP = 1
}
