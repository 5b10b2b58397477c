/*
 * Holds per-account mail data and reads the Windows registry to find the mailto handler.
 * EMailAccount keeps an IMAP connection, a folder list and the names of its inbox, trash and sent
 * folders. EMailFolder carries naming data and a last replication time. GetDefaultEmailClientApp
 * reads current-user registry keys, falls back to local-machine keys, and reduces the result to
 * "thunderbird", "outlook" or an empty string. ExtractMailClientCommand trims the mailto open
 * command to its executable path.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Velrinex.Client.Common.Logging;
using Limilabs.Client.IMAP;

namespace Velrinex.Client.Windows.Basics.Mail
{
	public partial class EMail
	{
		#region Public Classes

		public class EMailAccount
		{
			private string guid;
			private string userName;
			private string clientName;
			private Limilabs.Client.IMAP.Imap imap;
			/// <summary>
			/// Starts as null, so a caller must assign a list before reading or adding folders.
			/// </summary>
			private List<EMailFolder> folders;
			private string folderInboxName;
			private string folderTrashName;
			private string folderSentName;

			public string GUID
			{
				get { return guid; }
				set { guid = value; }
			}
			public string UserName
			{
				get { return userName; }
				set { userName = value; }
			}
			public string Client
			{
				get { return clientName; }
				set { clientName = value; }
			}
			public Limilabs.Client.IMAP.Imap IMap
			{
				get { return imap; }
				set { imap = value; }
			}
			public List<EMailFolder> Folders
			{
				get { return folders; }
				set { folders = value; }
			}
			public string FolderInboxName
			{
				get { return folderInboxName; }
				set { folderInboxName = value; }
			}
			public string FolderTrashName
			{
				get { return folderTrashName; }
				set { folderTrashName = value; }
			}
			public string FolderSentName
			{
				get { return folderSentName; }
				set { folderSentName = value; }
			}
			/// <summary>
			/// If Close throws, Dispose is skipped and the error is only logged. IMap is cleared in
			/// every case, so a second call does nothing.
			/// </summary>
			public void Disonnect()
			{
				if (IMap != null)
				{
					try
					{
						IMap.Close();
						IMap.Dispose();
					}
					catch (Exception ex)
					{
						Log.Error(this, ex, nameof(Disonnect));
					}
				}
				IMap = null;
			}
			public EMailAccount()
			{
			}
		}
		public class EMailFolder
		{
			private string guid = "";
			private string name = "";
			private string parent = "";
			private string _FolderParentName = "";
			private string originalName = "";
			private DateTime lastReplication;

			public string GUID
			{
				get { return guid; }
				set { guid = value; }
			}
			public string Name
			{
				get { return name; }
				set { name = value; }
			}
			public string Parent
			{
				get { return parent; }
				set { parent = value; }
			}
			public string ParentName
			{
				get { return _FolderParentName; }
				set { _FolderParentName = value; }
			}
			public string OriginalName
			{
				get { return originalName; }
				set { originalName = value; }
			}
			public DateTime LastReplication
			{
				get { return lastReplication; }
				set { lastReplication = value; }
			}
		}

		#endregion

		#region Methods

		private static string ExtractMailClientCommand()
		{
			string result = string.Empty;
			try
			{
				// Registry.GetValue returns null when the key is missing and the empty-string
				// default when the value is missing. So the HKEY_CLASSES_ROOT fallback runs only
				// when the current-user key is absent.
				object command = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Classes\mailto\shell\open\command", string.Empty, string.Empty);
				if (command == null)
				{
					command = Registry.GetValue(@"HKEY_CLASSES_ROOT\mailto\shell\open\command", string.Empty, string.Empty);
				}
				if (command != null)
				{
					// Keeps the text before the first ".exe", then appends ".exe" and a quote. For
					// example, "\"C:\\App\\mail.exe\" -compose %1" becomes
					// "\"C:\\App\\mail.exe\"". Text with no ".exe" gets the suffix added to the
					// whole string.
					result = string.Concat(string.Concat(command.ToString().Split(new string[] { ".exe" }, StringSplitOptions.None)[0], ".exe"), "\"");
				}
			}
			catch (Exception)
			{
			}
			// Registry errors are swallowed, so callers see an empty string, the same as when no
			// handler is registered.
			return result;
		}
		public static string GetDefaultEmailClientApp()
		{
			object clientValue = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Clients\Mail", string.Empty, string.Empty);
			object progIdValue = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\Shell\Associations\UrlAssociations\mailto\UserChoice", "ProgId", string.Empty);
			string client = clientValue != null ? clientValue.ToString() : string.Empty;
			string progId = progIdValue != null ? progIdValue.ToString() : string.Empty;
			// Local-machine keys are read only when both current-user values are empty or missing.
			if (client == string.Empty && progId == string.Empty)
			{
				clientValue = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Clients\Mail", string.Empty, string.Empty);
				progIdValue = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\Shell\Associations\UrlAssociations\mailto\UserChoice", "ProgId", string.Empty);
				client = clientValue != null ? clientValue.ToString() : string.Empty;
				progId = progIdValue != null ? progIdValue.ToString() : string.Empty;
				if (client == string.Empty && progId == string.Empty)
				{
					return string.Empty;
				}
			}
			// A non-empty ProgId decides the result alone, and the Clients\Mail value is ignored.
			// For example, ProgId "AppXabc" with client "Mozilla Thunderbird" returns an empty
			// string.
			if (progId != string.Empty)
			{
				// Matching is a case-insensitive substring test, so "Thunderbird.Url.mailto"
				// yields "thunderbird".
				if (progId.ToLower().Contains("thunderbird"))
				{
					return "thunderbird";
				}
				if (progId.ToLower().Contains("outlook"))
				{
					return "outlook";
				}
				return string.Empty;
			}
			if (client.ToLower().Contains("thunderbird"))
			{
				return "thunderbird";
			}
			if (client.ToLower().Contains("outlook"))
			{
				return "outlook";
			}
			return string.Empty;
		}
		public EMail()
		{
		}

		#endregion
	}
}
