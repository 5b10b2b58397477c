/*
 * Turns a Lua table of mail parameters into a mail, either by filling and showing a desktop mail
 * control or by passing joined fields to MailServiceHelper.SendMail. The table becomes a
 * dictionary, and a "To" entry that is a dictionary is required. The control path runs only when
 * the engine is a DesktopLuaEngine, Mode is 1, and either the desktop mail setting exists or
 * Internal is true. In every other case recipients are joined into strings and the helper sends
 * the mail. Every path returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.MailService;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Classes;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Mail;
using Velrinex.Client.Windows.BasicsV1.Extensions;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Helpers;
using NLua;
using Velrinex.Client.Common.Localization.BaseClasses;

namespace Velrinex.Client.Windows.Lua
{
	public partial class UserInterfaceHandler : IUserInterface
	{
		#region Mail
		public async Task<object> SendMail(LuaTable mailParameters, bool display)
		{
			if (mailParameters == null)
				return null;

			ILuaTable luaTable = mailParameters.ToLuaTable();
			Dictionary<object, object> mailFields = luaTable.ToDictionary();

			// Defaulting Mode to -1 keeps the later (int) cast from hitting a missing key, and it
			// keeps the desktop path off unless the script set Mode to 1.
			if (!mailFields.ContainsKey("Mode"))
				mailFields["Mode"] = -1;

			// A missing "To" key, or a value that is not a dictionary, ends the call with null and
			// sends nothing.
			Dictionary<object, object> mailValues = mailFields.ContainsKey("To") ? mailFields["To"] as Dictionary<object, object> : null;
			if (mailValues == null)
				return null;

			// Subject and Body are read with the indexer, so a table without either key throws
			// KeyNotFoundException.
			object sentinelValueA = mailFields["Subject"];
			object sentinelValueB = mailFields["Body"];

			bool isFirstPass = false;
			// A TransportErfassung mail type makes the desktop path use an HTML body, and the flag
			// is also passed to SendMail.
			if (mailFields.ContainsKey("MailType"))
			{
				if ((EmailType)mailFields["MailType"] == EmailType.TransportErfassung)
					isFirstPass = true;
			}

			bool isSecondPass = false;
			if (mailFields.ContainsKey("Internal"))
				isSecondPass = (bool)mailFields["Internal"];

			Dictionary<object, object> outgoingFields = null;
			// An empty Cc or Bcc is turned into null so both paths skip those recipients.
			if (mailFields.ContainsKey("Cc"))
			{
				outgoingFields = mailFields["Cc"] as Dictionary<object, object>;
				if (outgoingFields.Count == 0)
					outgoingFields = null;
			}

			Dictionary<object, object> outgoingValues = null;
			if (mailFields.ContainsKey("Bcc"))
			{
				outgoingValues = mailFields["Bcc"] as Dictionary<object, object>;
				if (outgoingValues.Count == 0)
					outgoingValues = null;
			}

			EMail email = new EMail();
			DesktopLuaEngine desktopEngine = engine as DesktopLuaEngine;

			// The non-short-circuit | still calls HasSetting when Internal is true, but the
			// outcome of the condition is the same.
			if (desktopEngine != null
				&& (email.HasSetting(MailResources.DesktopMailKey) | isSecondPass)
				&& (int)mailFields["Mode"] == 1)
			{
				// The desktop mail setting is set to an empty string before the control is built
				// with that same key.
				email.SetSetting(MailResources.DesktopMailKey, string.Empty);
				desktopEngine.Desktop = await desktopEngine.Dashboard.GetParentAsync(Localizer.Current) as VelrinexDesktop;

				// Aggregate has no seed here, so a "To" dictionary with zero entries throws
				// InvalidOperationException.
				email.To = mailValues.Select(GetEntryText).Aggregate(AppendFirstDelimiter);

				VelrinexEMail mailControl = new VelrinexEMail(email);
				mailControl.Initialize(desktopEngine.Desktop, string.Empty, null, MailResources.DesktopMailKey, email);

				// With display set, the control is opened before its fields are filled and is
				// activated at the end. Otherwise ShowAsync(false) runs last.
				if (display)
					await desktopEngine.Desktop.Manager.OpenAsync(mailControl, Localizer.Current);

				mailControl.ParentDesktop.Manager.Register(email);

				if (mailFields.ContainsKey("FromName"))
					mailControl.From = Convert.ToString(mailFields["FromName"]);

				if (mailFields.ContainsKey("Cc") && outgoingFields != null)
				{
					List<VelrinexMailReceipent> ccReceipents = outgoingFields.Select(BuildMailRecipient).ToList();
					mailControl.CcReceipents.AddRange(ccReceipents);
				}

				if (mailFields.ContainsKey("Bcc") && outgoingValues != null)
				{
					List<VelrinexMailReceipent> bccReceipents = outgoingValues.Select(BuildMailRecipientFromEntry).ToList();
					mailControl.BccReceipents.AddRange(bccReceipents);
				}

				if (mailFields.ContainsKey("AdditionalAttachments"))
				{
					// Type 0 adds the attachment asynchronously with a path and a display name,
					// type 1 adds only the path, and other types are ignored. An entry without
					// MailType throws.
					foreach (var entry in mailFields["AdditionalAttachments"] as Dictionary<object, object>)
					{
						var attachment = entry.Value as Dictionary<object, object>;
						int attachmentType = (int)attachment["MailType"];
						if (attachmentType == 0)
						{
							string path = Convert.ToString(attachment["Path"]);
							string name = Convert.ToString(attachment["Name"]);
							await mailControl.AddAttachmentAsync(path, name);
						}
						else if (attachmentType == 1)
						{
							mailControl.AddAttachmentPath(Convert.ToString(attachment["Path"]));
						}
					}
				}

				mailControl.SetSubject(Convert.ToString(sentinelValueA));

				if (isFirstPass)
					mailControl.SetHtmlBody(Convert.ToString(sentinelValueB));
				else
					mailControl.SetBody(Convert.ToString(sentinelValueB));

				if (isSecondPass)
				{
					mailControl.IsInternal = true;
					mailControl.SetSender(Convert.ToString(mailFields["Sender"]));
					mailControl.SetReference(Convert.ToString(mailFields["Reference"]));
					mailControl.SetCategory(Convert.ToString(mailFields["Category"]));
				}

				if (display)
					mailControl.Activate();
				else
					await mailControl.ShowAsync(display);

				return null;
			}

			// On the helper path only type 1 attachments are kept, by path, and type 0 entries are
			// dropped.
			List<string> attachmentPaths = new List<string>();
			if (mailFields.ContainsKey("AdditionalAttachments"))
			{
				foreach (var entry in mailFields["AdditionalAttachments"] as Dictionary<object, object>)
				{
					var attachment = entry.Value as Dictionary<object, object>;
					if ((int)attachment["MailType"] != 1)
						continue;
					attachmentPaths.Add(Convert.ToString(attachment["Path"]));
				}
			}

			string to = mailValues.Select(ReadOptionalText).Aggregate(AppendSecondDelimiter);
			// The null-conditional leaves cc and bcc null when they were absent or empty, so the
			// helper gets null rather than an empty string.
			string cc = outgoingFields?.Select(ReadEntryName).Aggregate(AppendThirdDelimiter);
			string bcc = outgoingValues?.Select(ReadOptionalField).Aggregate(AppendFourthDelimiter);

			// The display flag is passed on unchanged.
			MailServiceHelper.SendMail(Convert.ToString(sentinelValueA), Convert.ToString(sentinelValueB), to, cc, bcc, attachmentPaths, isFirstPass, display);

			return null;
		}
		#endregion
	}
}
