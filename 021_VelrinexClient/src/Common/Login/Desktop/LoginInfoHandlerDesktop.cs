/*
 * Keeps the desktop login profiles of a client settings XML file in step with the in-memory
 * LoginInfoList, and tracks which profile is selected. Selection lives in two places,
 * _selectedIndex and the stored name ClientSettingsXml.Selected, and SetSelected and
 * SelectedDisplayedName update both. Edits go through ActualCopy, a cached copy of the selected
 * entry, which is added, written over the selected entry or removed and then dropped so the next
 * read copies the new selection. ReadData fills the list from the parsed settings, PersistData
 * writes the whole document back to disk, and a separate group of members manages per-user
 * password manager exceptions.
 */
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml.Settings;
using Velrinex.Client.Common.Utils.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Xml.Linq;
using System.IO;

namespace Velrinex.Client.Common.Login.Desktop
{
    public class LoginInfoHandlerDesktop : LoginInfoHandlerBase, INotifyPropertyChanged
    {
        #region private Attributen
        private ClientSettingsXml _clientSettingsXml;
        /// <summary>
        /// Starts at -1 so the first SelectedIndex assignment, even of 0, differs and runs through
        /// SetSelected.
        /// </summary>
        private int _selectedIndex;
        /// <summary>
        /// Lazily filled cache behind ActualCopy; null means the next read takes a fresh copy of
        /// Selected.
        /// </summary>
        private LoginInfoDesktop _actualCopyLoginInfo;
        #endregion

        #region Public Properties
        public ClientSettingsXml ClientSettingsXml
        {
            get => _clientSettingsXml;
            private set
            {
                // Same reference means no change, so no PropertyChanged is raised.
                if (_clientSettingsXml == value) return;
                _clientSettingsXml = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Constructor

        public LoginInfoHandlerDesktop(string clientSettingsFilePath)
        {
            // With 0 here, a later SelectedIndex = 0 would return early and never set
            // SelectedDisplayedName.
            _selectedIndex = -1;
            // Must run before ClientSettingsXml is built, so the parser always reads a file that
            // exists and is not empty.
            EnsureClientSettingsFile(clientSettingsFilePath);
            ClientSettingsXml = new ClientSettingsXml(clientSettingsFilePath);
        }

        #endregion

        #region Read LoginInfos
        /// <summary>
        /// True when the file has no profile settings but has an element named "Client". If more
        /// than one node has that name, SingleOrDefault throws instead of returning.
        /// </summary>
        public bool IsXmlLegacy =>
            !ClientSettingsXml.ClientSettings.Any() &&
            ClientSettingsXml.Root?.DescendantNodes().SingleOrDefault(node =>
                (node as XElement)?.Attribute("name")?.Value == "Client") != null;

        private void EnsureClientSettingsFile(string path)
        {
            var fileInfo = new FileInfo(path);
            // A non-empty file is kept as it is. Only a missing or zero-length file is replaced by
            // the legacy skeleton.
            if (fileInfo.Exists && fileInfo.Length != 0) return;

            CreateLegacyClientSettingsFile(path);
        }

        /// <summary>
        /// Writes the settings file in its legacy form: a single "Client" element and no profiles.
        /// </summary>
        private static void CreateLegacyClientSettingsFile(string path)
        {
            // Save overwrites whatever is at path.
            new XElement("ClientSettings", new XElement("Setting", new XAttribute("name", "Client"))).Save(path);
        }

        /// <summary>
        /// Liste von LoginInfo
        /// </summary>
        public int Count => LoginInfoList.Count;

        /// <summary>
        /// Liefert LoginInfo mit Bezeichnung
        /// </summary>
        public LoginInfoDesktop GetByDisplayedName(string displayedName)
            => (LoginInfoDesktop)base.GetByDisplayedName(displayedName);

        public LoginInfoDesktop GetEquivalent(string serverAddress, int port, string username) =>
            (LoginInfoDesktop)base.GetEquivalent(serverAddress, port, username);

        /// <summary>
        /// Casts the base selection. A null selection stays null.
        /// </summary>
        public LoginInfoDesktop Selected => (LoginInfoDesktop)base.Selected;

        public override int SelectedIndex
        {
            get => _selectedIndex;
            // Calls SetSelected without force, so assigning the current index changes nothing and
            // raises nothing.
            set => SetSelected(value);
        }

        /// <summary>
        /// Setzt _selectedIndex und die Bezeichnung der ausgewählten LoginInfo gemeinsam.
        /// _selectedIndex ist 0 falls kein Element bei index vorhanden ist
        /// </summary>
        private void SetSelected(int value, bool force = false)
        {
            if (_selectedIndex == value && !force) return;

            // Out-of-range values fall back to 0. For example, 5 with three entries, or -1 from a
            // missed FindIndex, both become 0.
            if (value < 0 || value >= LoginInfoList.Count) value = 0;
            _selectedIndex = value;
            // With an empty list the index becomes 0, but no name is stored and no notification is
            // raised.
            if (LoginInfoList.Count == 0) return;

            // This re-enters the SelectedDisplayedName setter, which looks up the first entry with
            // this name. With unique names that is already _selectedIndex, so the nested
            // SelectedIndex assignment returns at its first check.
            SelectedDisplayedName = LoginInfoList[_selectedIndex].LoginInfoDisplayedName;
            OnPropertyChanged(nameof(SelectedIndex));
            OnPropertyChanged(nameof(Selected));
        }

        /// <summary>
        /// String Property, repräsentiert die DisplayedName-Property der ausgewählten LoginInfo
        /// </summary>
        public string SelectedDisplayedName
        {
            get => ClientSettingsXml.Selected;
            set
            {
                // A name that matches no entry is ignored and the selection stays as it is.
                if (SelectedDisplayedName == value) return;
                int pos = LoginInfoList.FindIndex(li => li.LoginInfoDisplayedName == value);
                if (pos == -1) return;

                // The stored name is written before SelectedIndex, so the nested SetSelected call
                // sees its own name already in place.
                ClientSettingsXml.Selected = value;
                SelectedIndex = pos;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Property modifizierbare Kopie der ausgewählten LoginInfo
        /// </summary>
        public LoginInfoDesktop ActualCopy =>
            _actualCopyLoginInfo ?? (_actualCopyLoginInfo = Selected?.CopyFromLoginInfo());

        public void InvalidateActualCopy()
        {
            // Discards any unsaved edits. The next ActualCopy read copies whatever is selected
            // then.
            _actualCopyLoginInfo = null;
            OnPropertyChanged(nameof(ActualCopy));
        }

        public void AddActualCopy()
        {
            // Passes the cached copy instance itself, which Add(LoginInfoDesktop) recognises and
            // saves to disk.
            Add(ActualCopy);
        }

        /// <summary>
        /// Fügt Liste LoginInfoListe eine Kopie der als Parameter übergebenen LoginInfo hinzu
        /// </summary>
        /// <param name="loginInfo"> wird dupliziert und LoginInfoList hinzugefügt</param>
        /// <param name="password"></param>
        /// <param name="persistPassword">Default-Wert = true, falls false wird das Passwort nicht in der XML-Datei abgespeichert</param>
        public void Add(LoginInfo loginInfo, SecureString password, bool persistPassword = true)
        {
            // Only these six fields are copied into the new entry. Other data on the argument is
            // not carried over.
            var li = new LoginInfoDesktop(new LoginInfo { ServerAddress = loginInfo.ServerAddress, Port = loginInfo.Port, Username = loginInfo.Username, Database = loginInfo.Database, LoginInfoDisplayedName = loginInfo.LoginInfoDisplayedName, TerminalName = loginInfo.TerminalName });
            li.Xml.PersistPassword = persistPassword;
            li.ParsePassword(password);
            Add(li);
        }

        /// <summary>
        /// Fügt die LoginInfoStammdaten-Liste eine Kopie der als Parameter übergebenen LoginInfo hinzu
        /// </summary>
        /// <param name="loginInfo"> wird dupliziert und LoginInfoList hinzugefügt</param>
        public void Add(LoginInfoDesktop loginInfo)
        {
            // Reference comparison: true only when the argument is the very object cached in
            // ActualCopy. Reading ActualCopy here creates the copy if it is not yet cached.
            var actualIsSelected = (object)ActualCopy == loginInfo;
            // Both lists get the entry appended at the end, so it sits at the same last position
            // in each.
            ClientSettingsXml.ClientSettings.Add(loginInfo.Xml);
            LoginInfoList.Add(loginInfo);
            // Selection moves to the new entry, so the cache is dropped before selection moves;
            // the next read of ActualCopy copies the newly selected entry.
            InvalidateActualCopy();
            // The new entry becomes the selection. For example, adding to two entries selects
            // index 2.
            SelectedIndex = LoginInfoList.Count - 1;
            // Only adding the cached copy writes the file. Other additions stay in memory until
            // PersistData runs.
            if (actualIsSelected) PersistData();
            OnPropertyChanged(nameof(IsRemovePossible));
            OnPropertyChanged(nameof(Count));
        }

        /// <summary>
        /// Aktuelle LoginInfo aus der Liste entfernen
        /// </summary>
        public bool IsRemovePossible => true;

        public void RemoveActual()
        {
            LoginInfoDesktop li = null;

            try
            {
                if (!IsRemovePossible) return;
                // A null Selected or ActualCopy throws here, and the catch below only logs it.
                li = Selected;
                // If the selection and the copy disagree, the entry named like the copy is removed
                // instead of the selected one.
                if (li.LoginInfoDisplayedName != ActualCopy.LoginInfoDisplayedName)
                {
                    this.Error("Die ausgewählte LoginInfo entspricht nicht der aktuellen Kopie.", new ForStackTraceException());
                    li = GetByDisplayedName(ActualCopy.LoginInfoDisplayedName);
                    if (li == null)
                    {
                        this.Error($"Die LoginInfo '{ActualCopy.LoginInfoDisplayedName}' wurde nicht gefunden.", null);
                        return;
                    }
                }

                // The name is captured before removal, because indexes shift once an entry is
                // gone.
                var selectedDisplayedName = SelectedDisplayedName;
                ClientSettingsXml.ClientSettings.Remove(li.Xml);
                LoginInfoList.Remove(li);
                InvalidateActualCopy();
                // Force makes SetSelected run even when the index number is unchanged but now
                // points at a different entry. For example, with A, B, C and C selected, removing
                // A finds C again at index 1.
                if (li.LoginInfoDisplayedName == selectedDisplayedName) SetSelected(0, true);
                else SetSelected(LoginInfoList.FindIndex(a => a.LoginInfoDisplayedName == selectedDisplayedName), true);

                // Unlike Remove(LoginInfoDesktop), this removal is written to disk at once.
                PersistData();
                OnPropertyChanged(nameof(IsRemovePossible));
                OnPropertyChanged(nameof(Count));
            }
            catch (Exception ex) { this.Error($"Fehler bei LoginInfoHandlerDekstop.RemoveSelected().LoginInfo: {li?.LoginInfoDisplayedName}", ex); }
        }

        /// <summary>
        /// LoginInfo aus der Liste entfernen
        /// </summary>
        /// <param name="displayedName"></param>
        public void Remove(string displayedName)
        {
            if (!IsRemovePossible) return;
            var li = GetByDisplayedName(displayedName);
            // Names that match no entry are ignored.
            if (li == null) return;

            Remove(li);
        }

        /// <summary>
        /// Removes from both lists without writing the file. The cached copy is dropped only when
        /// the removed entry was the selected one.
        /// </summary>
        public void Remove(LoginInfoDesktop loginInfo)
        {
            try
            {
                if (!IsRemovePossible) return;

                var selectedDisplayedName = SelectedDisplayedName;
                ClientSettingsXml.ClientSettings.Remove(loginInfo.Xml);
                LoginInfoList.Remove(loginInfo);
                if (loginInfo.LoginInfoDisplayedName == selectedDisplayedName)
                {
                    SetSelected(0, true);
                    InvalidateActualCopy();
                }
                else SetSelected(LoginInfoList.FindIndex(a => a.LoginInfoDisplayedName == selectedDisplayedName), true);

                OnPropertyChanged(nameof(IsRemovePossible));
                OnPropertyChanged(nameof(Count));
            }
            catch (Exception ex) { this.Error($"Fehler bei LoginInfoHandlerDekstop.RemoveSelected().LoginInfo: {loginInfo?.LoginInfoDisplayedName}", ex); }
        }

        /// <summary>
        /// Aktuelles Element von LoginInfoList muss mit Property ActualCopy überschreiben werden
        /// </summary>
        public void OverwriteSelectedWithActualCopy()
        {
            // Needs a selection and a copy. The replacement XML goes to the end of the settings
            // list while the in-memory entry keeps its index, and ReadData later rebuilds both in
            // settings order.
            ClientSettingsXml.ClientSettings.Remove(Selected.Xml);
            ClientSettingsXml.ClientSettings.Add(ActualCopy.Xml);
            LoginInfoList[SelectedIndex] = ActualCopy;
            // The copy is now the stored entry, so dropping the cache makes the next read produce
            // a new, separate copy.
            InvalidateActualCopy();
            PersistData();
            OnPropertyChanged(nameof(Count));
        }

        /// <summary>
        /// Hat die Property ActualCopy keine Bezeichnung => State = Removed
        /// Existiert kein Datensatz mit gleicher Bezeichnung oder gleichen Verbindungsdaten => State = New
        /// Weicht ActualCopy vom gefundenen Datensatz ab => State = Modified
        /// Sonst => State = Untouched
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public LoginInfoStates ActualCopyState
        {
            get
            {
                // An empty or whitespace-only name marks the copy as Removed, whatever its other
                // fields hold.
                if (string.IsNullOrWhiteSpace(ActualCopy.LoginInfoDisplayedName)) return LoginInfoStates.Removed;

                // Matching falls back from the name to server, port and username. A renamed copy
                // with known connection data is therefore compared against that entry, and is
                // Modified unless LoginInfo's own equality finds the two equal.
                var li = GetByDisplayedName(ActualCopy.LoginInfoDisplayedName)
                         ?? GetEquivalent(ActualCopy.ServerAddress, ActualCopy.Port, ActualCopy.Username);
                if (li == null) return LoginInfoStates.New;
                if (!EqualityComparer<LoginInfo>.Default.Equals(li, ActualCopy)) return LoginInfoStates.Modified;

                return LoginInfoStates.Untouched;
            }
        }

        public override void PersistData()
        {
            try
            {
                // Writes the whole root over the settings file path, so selection, profiles and
                // exceptions are saved together.
                ClientSettingsXml.Root.Save(ClientSettingsXml.ClientSettingsFilePath);
                this.Info("Die ClientSettings-Datei wurde gespeichert.", null);
            }
            catch (Exception ex)
            {
                // Failures are logged with the settings object attached and are not rethrown, so
                // callers cannot tell whether the save succeeded.
                this.Error("Fehler beim Speichern der ClientSettings-Datei!", ex.WithData(new { ClientSettingsXml }));
            }
        }

        #endregion

        public LoginInfo GetLegacyLoginInfo()
        {
            var li = new LoginInfo();

            // Walks every node, root included. Text nodes and elements without a name attribute
            // give a null key and match no case.
            foreach (var node in ClientSettingsXml.Root.DescendantNodesAndSelf())
            {
                var loginInfo = node as XElement;
                var key = loginInfo?.Attribute("name")?.Value;
                var value = loginInfo?.Value;

                // Empty values are skipped, so those fields keep the defaults of a new LoginInfo.
                if (string.IsNullOrEmpty(value)) continue;

                switch (key)
                {
                    case "DbServerAddress":
                        li.ServerAddress = value;
                        break;
                    case "DbPort":
                        // A non-numeric port makes int.Parse throw a FormatException.
                        li.Port = int.Parse(value);
                        break;
                    case "DbUsername":
                        li.Username = value;
                        break;
                    case "TerminalName":
                        li.TerminalName = value;
                        break;
                }
            }

            return li;
        }

        public override List<LoginInfo> ReadData()
        {
            // A file with no profiles is overwritten by the empty legacy skeleton and parsed
            // again, so any legacy values must be read with GetLegacyLoginInfo before this call.
            if (!ClientSettingsXml.ClientSettings.Any())
            {
                CreateLegacyClientSettingsFile(ClientSettingsXml.ClientSettingsFilePath);
                // Assigning the property raises PropertyChanged for ClientSettingsXml.
                ClientSettingsXml = new ClientSettingsXml(ClientSettingsXml.ClientSettingsFilePath);
            }

            // One wrapper per setting, in settings order, so both lists share their indexes.
            LoginInfoList = ClientSettingsXml.ClientSettings.Select(xml => new LoginInfoDesktop(xml)).Cast<LoginInfo>().ToList();
            var tempIndex = ClientSettingsXml.ClientSettings.FindIndex(BoolActiveLoginInfo);
            // The stored selection name is restored. An unknown name, or no name at all, selects
            // index 0.
            SelectedIndex = tempIndex < 0 ? 0 : tempIndex;
            return LoginInfoList;
        }

        /// <summary>
        /// Port is compared as text, so "05432" does not match port 5432.
        /// </summary>
        public LoginInfo GetLoginInfoWithParams(string server, string port, string username) =>
            LoginInfoList.FirstOrDefault(li => li.ServerAddress == server && li.Port.ToString() == port && li.Username == username);

        public void SetUsePasswordManager(bool value) => ClientSettingsXml.UsePasswordManager = value;

        public void TurnOffPasswordManagerFor(string username, string server)
        {
            // An exact user and server pair that already exists is not added again.
            if (ClientSettingsXml.PasswordManagerExceptions
                    .Where(s => s.Server == server && s.Username == username)
                    .FirstOrDefault() != null) return;
            ClientSettingsXml.PasswordManagerExceptions.Add(
                PMSettingsXmlHelpers.CreateInstance(username, server));
        }

        public bool IsPasswordManagerTurnedOff() => !ClientSettingsXml.UsePasswordManager;

        /// <summary>
        /// A user-wide exception, stored with an empty server, also applies. For example, an
        /// exception for "bob" alone makes this return true for bob on any server. The global
        /// UsePasswordManager flag is not consulted here.
        /// </summary>
        public bool IsPasswordManagerTurnedOff(string username, string server)
        {
            if (PasswordManagerExceptionExists(username, server))
                return true;
            return PasswordManagerExceptionExists(username, string.Empty);
        }

        /// <summary>
        /// Formats each exception as "user@server", or as the bare username when the server is
        /// empty, which is the format RemovePasswordManagerExceptions parses.
        /// </summary>
        public List<string> PasswordManagerExceptions => ClientSettingsXml.PasswordManagerExceptions
            .Select(s => string.IsNullOrEmpty(s.Server) ? s.Username : s.Username + "@" + s.Server)
            .ToList();

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local avoids a null call if the last handler unsubscribes
            // between the check and the invoke.
            var handler = PropertyChanged;
            if (handler == null) return;
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region private Methoden
        private bool PasswordManagerExceptionExists(string username = "", string server = "")
        {
            return ClientSettingsXml.PasswordManagerExceptions
                .Where(s => s.Server == server && s.Username == username)
                .FirstOrDefault() != null;
        }

        public void RemovePasswordManagerExceptions(List<string> exceptions)
        {
            foreach (var entry in exceptions)
            {
                if (entry.Contains("@"))
                {
                    // Splits at every "@". Part 0 is taken as the username and part 1 as the
                    // server, for example "bob@db1".
                    var constituents = entry.Split(new string[] { "@" }, StringSplitOptions.None);
                    var existing = ClientSettingsXml.PasswordManagerExceptions
                        .Where(s => s.Username == constituents[0])
                        .FirstOrDefault(s => s.Server == constituents[1]);

                    if(existing != null)
                        ClientSettingsXml.PasswordManagerExceptions.Remove(existing);
                }
                else
                {

                    // Entries without "@" remove only the exception whose server is exactly the
                    // empty string. Entries that match nothing are ignored.
                    var existing = ClientSettingsXml.PasswordManagerExceptions
                        .Where(s => s.Username == entry)
                        .FirstOrDefault(s => s.Server == string.Empty);

                    if(existing != null)
                        ClientSettingsXml.PasswordManagerExceptions.Remove(existing);
                }
            }
        }

        /// <summary>
        /// ReadData uses this predicate to find the index of the stored selected name among the
        /// settings.
        /// </summary>
        private bool BoolActiveLoginInfo(SettingXml a) => a.SettingsName == ClientSettingsXml.Selected;
        #endregion

        /// <summary>
        /// Each constant equals the property name it stands for, for subscribers that compare
        /// PropertyChangedEventArgs.PropertyName.
        /// </summary>
        public static class PropertyNames
        {
            public const string ActualCopy = "ActualCopy";
            public const string ActualCopyState = "ActualCopyState";
            public const string ClientSettingsXml = "ClientSettingsXml";
            public const string Count = "Count";
            public const string IsRemovePossible = "IsRemovePossible";
            public const string Selected = "Selected";
            public const string SelectedDisplayedName = "SelectedDisplayedName";
            public const string SelectedIndex = "SelectedIndex";
        }
    }
}
