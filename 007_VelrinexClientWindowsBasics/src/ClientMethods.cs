/*
 * Static helpers shared by the Windows client and its plugins: font and brush setup, temp-file
 * paths, loose conversion of database values, dialogs and exception reporting, full-text filter
 * strings, telephony calls, e-mail checks and a counted wait cursor. SetConnector stores the
 * connector that IsPreviewVersion reads, so it must run before that property is used.
 * SetClientFont sets DefaultFontName and DefaultFontSize, and the font getters build their
 * FontFamily from the name on first use, so SetClientFont must run before any getter. Message
 * boxes and exceptions go through RunOnUiThread to the WPF dispatcher and end in
 * VelrinexDialog.Show.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Database;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Windows.Basics
{
    [UsedByPlugins]
    public static partial class ClientMethods
    {
        #region Enums, variables and properties

        /// <summary>
        /// Windows telephony entry point behind PhoneCall; returns 0 on success and a negative TAPI
        /// error code otherwise.
        /// </summary>
        [DllImport("Tapi32.dll", EntryPoint = "tapiRequestMakeCallW", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int tapiRequestMakeCall(string DestAddress, string AppName,
            string CalledParty, string Comment);

        /// <summary>
        /// Set only by SetConnector; IsPreviewVersion dereferences it and throws while it is still
        /// null.
        /// </summary>
        static IServerConnector serverConnector;
        /// <summary>
        /// Number of open WaitCursor(true) calls; the override cursor is shown while it is above
        /// zero.
        /// </summary>
        static int waitCursorCount;

        /// <summary>
        /// Returns all visual children of the given type below the given element.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            return Helpers.WpfHelpers.FindVisualChildren<T>(depObj);
        }
        public static bool IsPreviewVersion => serverConnector.LoginData.PreviewVersion;
        /// <summary>
        ///  Gets or sets if a BCD Grid have to prevent a doubleclick to avoid the client to hang up
        /// </summary>
        public static bool NoMouseDoubleClickInGrid { get; set; }
        /// <summary>
        /// Gets the MAC address of the first active network adapter (on the client computer)
        /// </summary>
        public static string MacAdress
        {
            // Takes the first interface that is up and has a unicast address in the Preferred
            // state, so disabled or still-configuring adapters are skipped; returns an empty
            // string when none qualifies.
            get
            {
                var macAddresses = string.Empty;
                IEnumerator<NetworkInterface> enumerator = null;

                try
                {
                    enumerator = NetworkInterface.GetAllNetworkInterfaces().Where(nic =>
                        nic.OperationalStatus == OperationalStatus.Up &&
                        nic.GetIPProperties().UnicastAddresses.Any(ua => ua.DuplicateAddressDetectionState == DuplicateAddressDetectionState.Preferred)).
                        GetEnumerator();
                    if (enumerator.MoveNext())
                    {
                        // PhysicalAddress.ToString yields the bytes as hex digits with no
                        // separators.
                        macAddresses = enumerator.Current.GetPhysicalAddress().ToString();
                    }
                }
                finally
                {
                    // The enumerator is disposed even when querying the adapters throws.
                    enumerator?.Dispose();
                }

                return macAddresses;
            }
        }
        /// <summary>
        /// Gives the User back the path where the assembly is located, in Wpf it gives the current.dll path (not the exe!)
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a file URI; UriBuilder.Path keeps its escapes, so UnescapeDataString
                // turns sequences such as %20 back into spaces before the directory is taken.
                var codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }
        public static string DefaultFontName { get; set; }

        /// <summary>
        /// 13 holds only until SetClientFont runs, which resets it to 11.
        /// </summary>
        public static int DefaultFontSize { get; set; } = 13;

        public static Window MessageBoxWindow { get; set; }
        public const String DefaultFontNameDetailWindow = "Source Sans Pro";

        #endregion

        #region Extensions

        /// <summary>
        /// Lightens or darkens a color depending on the value of "amount".
        /// </summary>
        /// <param name="inColor">The color which should be made lighter or darker.</param>
        /// <param name="amount">The amount the color should be made lighter or darker. 
        ///     If value is below 0 it will be made darker, otherwise it will be made lighter.</param>
        /// <returns></returns>
        private static Color Lighten(Color inColor, float amount)
        {
            // Each channel moves toward 255 when lightening or toward 0 when darkening, and alpha
            // is kept. Example: Orange (255,165,0) with 0.3 gives green 90*0.3+165 = 192 and blue
            // 76, so (255,192,76).
            var red = inColor.R;
            var green = inColor.G;
            var blue = inColor.B;
            if (amount > 0)
            {
                red = (byte)((255 - red) * amount + red);
                green = (byte)((255 - green) * amount + green);
                blue = (byte)((255 - blue) * amount + blue);
            }
            else
            {
                // A negative amount becomes a scale factor: -0.08 gives 0.92, so WhiteSmoke
                // (245,245,245) becomes 225 per channel. An amount of exactly 0 also lands here
                // and leaves the color unchanged.
                amount = 1 + amount;
                red = (byte)(red * amount);
                green = (byte)(green * amount);
                blue = (byte)(blue * amount);
            }
            return Color.FromArgb(inColor.A, red, green, blue);
        }
        /// <summary>
        /// Only a SolidColorBrush works here; any other brush type throws InvalidCastException in
        /// the cast. The result is a new brush, and the input is not changed.
        /// </summary>
        public static Brush Lighten(this Brush inBrush, float amount) => new SolidColorBrush(Lighten(((SolidColorBrush)inBrush).Color, amount));
        #endregion

        #region Font

        /// <summary>
        /// Cached on the first call of the matching getter and never rebuilt, so later changes to
        /// DefaultFontName do not reach fonts that were already created.
        /// </summary>
        static FontFamily ClientFont = null;
        static FontFamily ClientBoldFont = null;
        static FontFamily ClientItalicFont = null;
        static FontFamily ClientBoldItalicFont = null;
        public static Brush ReadOnlyBrush => SharedReadOnlyBrush;
        public static Brush HighlightFocusBrush => SharedHighlightFocusBrush;
        public static Brush DefaultBackgroundBrush => SharedDefaultBackgroundBrush;
        public static Brush SelectionBrush => SharedSelectionBrush;
        /// <summary>
        /// Built once when the class is first used, from the Lighten extension above.
        /// </summary>
        static Brush SharedReadOnlyBrush = Brushes.WhiteSmoke.Lighten(-0.08f);
        static Brush SharedHighlightFocusBrush = Brushes.Orange.Lighten(0.3f);
        static Brush SharedDefaultBackgroundBrush = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        static Brush SharedSelectionBrush = Brushes.LightBlue.Lighten(0.57f);

        public static void SetClientFont(IServerConnector connector)
        {
            // Every call starts again from these defaults, so a previous server font is dropped
            // first.
            DefaultFontName = "Segoe UI";
            DefaultFontSize = 11;
            // Prefers the detail-window font, but only when it is installed on this machine;
            // otherwise Segoe UI stays.
            SetFontIfInstalled(DefaultFontNameDetailWindow);

            // Without a connector, or with a DBNull one, only the local defaults apply.
            if (IsNull(connector))
                return;

            LocalXmlSettings userInfo = LocalSettings.Instance.Settings;
            if (userInfo == null)
                return;
            // A non-zero font size in the local settings means the user chose their own font, so
            // server settings are skipped.
            if (userInfo.FontSize != 0)
                return;

            var dataCache = ServerDataCacheManager.GetCache(connector);
            if (!string.IsNullOrEmpty(dataCache.FontName))
                SetFontIfInstalled(dataCache.FontName);

            // Server sizes of 5 or below are ignored and the default of 11 stays.
            if (ServerDataCacheManager.GetCache(connector).FontSize > 5)
                DefaultFontSize = dataCache.FontSize;
        }

        private static void SetFontIfInstalled(object a)
        {
            // The name must match an installed family name exactly, including case; otherwise
            // DefaultFontName is left as it was.
            String argFontName = (String)a;
            using (var installedFonts = new InstalledFontCollection())
            {
                if (installedFonts.Families.Any(f => f.Name == argFontName))
                {
                    DefaultFontName = argFontName;
                }
            }
        }

        /// <summary>
        /// Builds a WPF font resource reference of the form
        /// "/AssemblyName;component/fonts/#FamilyName". It uses the name of the assembly that calls
        /// this method.
        /// </summary>
        public static string GetDefaultFontPath() => @"/" + Assembly.GetCallingAssembly().GetName().Name.ToString() + ";component/fonts/#" + DefaultFontName;

        public static FontFamily GetDefaultFont()
        {
            // The assembly name comes from the first caller, because the result is cached. Later
            // callers get the same FontFamily even when they are in another assembly.
            return ClientFont ?? (ClientFont = new FontFamily(@"/" + Assembly.GetCallingAssembly().GetName().Name.ToString() + ";component/Fonts/#" + DefaultFontName));
        }
        public static FontFamily GetBoldFont()
        {
            // The bold, italic and bold-italic getters add the style to the family name after the
            // "#", so these faces must exist in the embedded font files under those names.
            return ClientBoldFont ?? (ClientBoldFont = new FontFamily(@"/" + Assembly.GetCallingAssembly().GetName().Name.ToString() + ";component/Fonts/#" + DefaultFontName + " Bold"));
        }
        public static FontFamily GetItalicFont()
        {
            return ClientItalicFont ?? (ClientItalicFont = new FontFamily(@"/" + Assembly.GetCallingAssembly().GetName().Name.ToString() + ";component/Fonts/#" + DefaultFontName + " Italic"));
        }
        public static FontFamily GetBoldItalicFont()
        {
            return ClientBoldItalicFont ?? (ClientBoldItalicFont = new FontFamily(@"/" + Assembly.GetCallingAssembly().GetName().Name.ToString() + ";component/Fonts/#" + DefaultFontName + " Bold Italic"));
        }

        #endregion

        #region ClientInfo

        public static void SetConnector(IServerConnector con)
        {
            serverConnector = con;
        }
        public static String GetComputerIdentifier()
        {
            return LocalSettings.Instance.Settings.ComputerIdentifier;
        }
        #endregion

        #region File, Directory

        [UsedByPlugins]
        public static String GetVelrinexTempFileName(string fileName)
        {
            return GetVelrinexTempFileName(fileName, null, false);
        }

        // Liefert den vollen Temp-Namen in einem Unterordner
        public static string GetVelrinexTempFileName(string fileName, string subfolder, bool deleteOnClose = false)
        {
            // Only the file name part of fileName is kept, placed in the Velrinex temp folder
            // (plus subfolder); the path is returned unchanged when no file exists there yet.
            string fullname = BuildTempDirectory(Path.GetTempPath(), subfolder, deleteOnClose) + Path.GetFileName(fileName);

            FileInfo original = new FileInfo(fullname);
            FileInfo finfo = new FileInfo(fullname);

            if (!finfo.Exists)
                return fullname;

            // An existing file that can be opened exclusively is reused and overwritten by the
            // caller.
            if (!IsFileLocked(finfo))
                return fullname;

            int counter = 1;
            string nufullname = string.Empty;

            // For a locked file, the first pass builds a numbered name with counter 1. If that
            // file exists, the next pass tries to delete it and reuse the name; when the delete
            // fails, the catch builds a name with the next counter and the loop checks that one.
            while (finfo.Exists)
            {
                try
                {
                    if (nufullname != string.Empty)
                        finfo.Delete();
                    else
                        nufullname = $"{original.FullName.Replace("." + original.Extension, string.Empty)}_{counter}{original.Extension}";

                    finfo = new FileInfo(nufullname);
                }
                catch (Exception ex)
                {
                    Log.Error(typeof(ClientMethods), ex, "Temporary file could not be deleted.");
                    nufullname = $"{original.FullName.Replace("." + original.Extension, string.Empty)}_{counter}{original.Extension}";
                    finfo = new FileInfo(nufullname);
                }
                counter++;
            }

            if (nufullname == fullname)
                return nufullname;

            // The locked file's current content is copied to the new name, so the caller starts
            // from a copy rather than an empty file.
            new FileInfo(fullname).CopyTo(nufullname);
            return nufullname;
        }

        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // Opening for read/write with FileShare.None fails with IOException while any
                // other handle holds the file; the stream is closed right away in finally.
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                stream?.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// The program's folder below root ("Velrinex", then the subfolder when one is given),
        /// created when missing, ending in a separator. With deleteOnClose the folder is removed
        /// when the program ends.
        /// </summary>
        static string BuildTempDirectory(string root, string subfolder, bool deleteOnClose = false)
        {
            // Example: root "C:\Temp\" and subfolder "Reports" give "C:\Temp\Velrinex\Reports"; a
            // null subfolder gives "C:\Temp\Velrinex". CreateDirectory does nothing when the
            // folder already exists.
            string directory = Path.Combine(root, "Velrinex", subfolder ?? string.Empty);
            Directory.CreateDirectory(directory);
            // Each call with deleteOnClose adds another ProcessExit handler for the same folder.
            // An IOException at exit, such as a file still in use, leaves the folder in place.
            if (deleteOnClose)
                AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
                {
                    try { Directory.Delete(directory, true); }
                    catch (IOException) { }
                };
            // A trailing separator is always present, so callers can add a file name directly.
            return directory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        // Liefert ein temporäres Verzeichnis
        [UsedByPlugins]
        public static String GetVelrinexTempDirectory()
        {
            return BuildTempDirectory(Path.GetTempPath(), null);
        }
        [UsedByPlugins]
        public static String Left(String value, int length)
        {
            // A null value is returned as null, and a length at or beyond the string's length
            // returns the whole string; a negative length throws from Substring.
            if (value != null && length < value.Length)
                return value.Substring(0, length);

            return value;
        }

        // Zum Zählen der Trennzeichen
        public static int CountChar(String c, String s)
        {
            // Counts ordinal, case-sensitive occurrences of c in s. The search moves on by one
            // character after each hit, so overlapping hits count: "aa" in "aaa" gives 2.
            int charPos = 0;
            int count = 0;
            while ((charPos = s.IndexOf(c, charPos, System.StringComparison.Ordinal)) != -1)
            {

                count += 1;
                charPos += 1;
            }
            return count;
        }

        public static String GetTextFromFile(String filename, Encoding encoding)
        {
            String readtext;
            // using stellt sicher das bei unbehadlten Excetion innerhalb des Usings der StreamReader geschlossen wird.
            using (StreamReader sr = new StreamReader(filename, encoding))
            {
                readtext = sr.ReadToEnd();
            }
            return readtext;
        }
        [UsedByPlugins]
        public static void SaveTextToFile(String filename, String text, Encoding encoding)
        {
            //using stellt sicher das bei unbehadlten Excetion innerhalb des Usings der StreamReader geschlossen wird.
            using (TextWriter writer = new StreamWriter(filename, false, encoding))
                writer.Write(text);
        }

        public static async Task SaveTextToFileAsync(string filename, string text, Encoding encoding)
        {
            // Runs the same overwrite write as SaveTextToFile on a thread-pool thread; exceptions
            // surface when the task is awaited.
            await Task.Run(() =>
            {
                using (var writer = new StreamWriter(filename, false, encoding))
                    writer.Write(text);
            });
        }

        public static void OpenWebsite(string url)
        {
            try
            {
                // A null url throws here and ends in the catch below, like any failure of
                // Process.Start.
                url = url.Trim();
                if (url.Length > 0)
                {
                    if (url.StartsWith("mailto:", true, null) || url.StartsWith("http://", true, null) || url.StartsWith("https://", true, null))
                        Process.Start(url);
                    else
                        Process.Start("http://" + url);
                }
            }
            catch (Exception ex)
            {
                Log.Error(typeof(ClientMethods), ex, "Website could not be opened.");
                ShowMessageBox(Program.Localized("The website could not be opened: {0}", ex.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }
        }

        #endregion

        #region Casting

        public static bool BoolWithNullToBool(bool? value)
        {
            if (value == null)
                return false;
            else
                return value == true;
        }

        [UsedByPlugins]
        public static bool VarToBool(object value)
        {
            // A non-empty value must be a boxed bool; the unboxing cast throws
            // InvalidCastException for strings such as "true" or for numbers.
            if (value != null && value != DBNull.Value && value.ToString() != string.Empty)
            {
                return (bool)value;
            }
            else
            {
                return false;
            }
        }
        [UsedByPlugins]
        public static double VarToDouble(object value)
        {
            // An unboxing cast, so only a boxed double works; a boxed int or decimal throws
            // InvalidCastException.
            if (value != null && value != DBNull.Value)
            {
                return (double)value;
            }
            else
            {
                return 0;
            }
        }

        [UsedByPlugins]
        public static DateTime VarToDateTime(object value)
        {
            // Convert accepts strings and other convertible types, parsing strings with the
            // current culture; null and DBNull give DateTime.MinValue.
            if (value != null && value != DBNull.Value)
                return Convert.ToDateTime(value);
            else
                return DateTime.MinValue;
        }

        [UsedByPlugins]
        public static int VarToInt(object value)
        {
            // Convert.ToInt32 rounds fractional values to the nearest even number, so 2.5 gives 2
            // and 3.5 gives 4.
            if (value == null || value == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(value);
        }

        [UsedByPlugins]
        public static string VarToString(object value)
        {
            if (value != null && value != DBNull.Value)
            {
                // The value must already be a string; other types throw InvalidCastException
                // rather than being formatted.
                return (String)value;
            }
            else
            {
                return String.Empty;
            }
        }

        [UsedByPlugins]
        public static Boolean IsNull(object value)
        {
            if (value == null)
                return true;
            return (value == DBNull.Value);
        }
        #endregion

        #region MsgBox

        /// <summary>
        /// Maps the WPF button set to the dialog's own enum; any value not listed falls back to Ok.
        /// </summary>
        private static DialogButtons ToDialogButton(this MessageBoxButton button)
        {
            switch (button)
            {
                case MessageBoxButton.OK:
                    return DialogButtons.Ok;
                case MessageBoxButton.OKCancel:
                    return DialogButtons.OkCancel;
                case MessageBoxButton.YesNo:
                    return DialogButtons.YesNo;
                case MessageBoxButton.YesNoCancel:
                    return DialogButtons.YesNoCancel;
            }
            return DialogButtons.Ok;
        }

        public static void InvokeShowMessageBox(string messageBoxText, DialogButtons button,
            string ok = null, string cancel = null, string yes = null, string no = null, string additionalText = null)
        {
            // Marshals to the UI thread and discards the dialog result, so callers on other
            // threads don't block on the user.
            RunOnUiThread(new Action(() =>
            {
                VelrinexDialog.Show(messageBoxText, button, ok, cancel, yes, no, additionalText, null, "Error");
            }));
        }

        // For backward compatibility.

        [UsedByPlugins]
        public static System.Windows.MessageBoxResult ShowMessageBox(string messageBoxText, MessageBoxButton button,
            MessageBoxImage image = MessageBoxImage.None, string title = null, bool possiblyContainsErrorMessage = true)
        {
            string mainText;
            string additionalText;
            // Text of the form "details---main" is split so that the part after the first "---"
            // becomes the main text and the part before becomes the additional text. Example:
            // "Timeout---Save failed" shows "Save failed" with "Timeout" as detail; any further
            // "---" segments are dropped.
            if (possiblyContainsErrorMessage && messageBoxText.Contains("---"))
            {
                string[] txts = messageBoxText.Split(new[] { "---" }, StringSplitOptions.None);
                mainText = txts[1];
                additionalText = txts[0];

            }
            else
            {
                mainText = messageBoxText;
                additionalText = string.Empty;
            }

            // Always passes topmost false and no custom button captions.
            return ShowMessageBox(mainText, button.ToDialogButton(), additionalText, image, null, null, null, null, title, false);
        }

        // Benutze das jetzt !!!

        [UsedByPlugins]
        public static System.Windows.MessageBoxResult ShowMessageBox(
            string messageBoxText,
            DialogButtons dialogButtons = DialogButtons.Ok,
            string additionalText = null,
            MessageBoxImage image = MessageBoxImage.None,
            string ok = null,
            string cancel = null,
            string yes = null,
            string no = null,
            string title = null,
            bool topmost = false)
             => VelrinexDialog.Show(messageBoxText, dialogButtons, ok, cancel, yes, no, additionalText, topmost, null, title);

        #endregion

        #region ListLabelCast

        public static string RowValueToString(IDataRow row, string fieldName)
        {

            // Reads the row indexer up to three times; null and DBNull both become an empty
            // string.
            if (row[fieldName] != null && row[fieldName] != DBNull.Value)
            {
                return row[fieldName].ToString();
            }
            else
            {
                return string.Empty;
            }

        }

        #endregion

        #region WpfFulltext

        /// <summary>
        /// Turns user input into wildcard search terms. The text is lower-cased and split on
        /// spaces, and each part is split again into \w+ words. The search type sets the default
        /// wildcards: "AND" adds a trailing "*", "FullText" a leading one, "FullText2" both, and
        /// any other value none.
        /// </summary>
        public static string GetFilterTextWithDummy(string fulltextSearchType, string filtertext)
        {
            var tmp = new List<string>();

            filtertext = filtertext.ToLower();

            string[] tmpfiltertexts = filtertext.Split(' ');

            string prefix = string.Empty;
            string suffix = string.Empty;

            if (fulltextSearchType == "AND")
            {
                suffix = "*";
            }
            else if (fulltextSearchType == "FullText")
            {
                prefix = "*";
            }
            else if (fulltextSearchType == "FullText2")
            {
                prefix = "*";
                suffix = "*";
            }

            // Empty parts from repeated spaces are skipped, so Substring below always has at least
            // one character.
            foreach (string filtertextpart in tmpfiltertexts.Where(t => t.Trim().Length > 0))
            {
                string first = filtertextpart.Substring(0, 1);
                string last = filtertextpart.Substring(filtertextpart.Length - 1, 1);

                // A part that starts and ends with a quote is kept whole, quotes included. The
                // split on spaces above means only quoted single words reach this branch intact.
                if (first == "\"" && last == "\"")
                {
                    tmp.Add(filtertextpart);
                }
                else if (first == "*" && last == "*")
                {
                    // Explicit stars on the part override the defaults: "*ab*" stays "*ab*", "ab*"
                    // becomes prefix+"ab*" and "*ab" becomes "*ab"+suffix.
                    tmp.AddRange(Regex.Matches(filtertextpart, @"\w+").Cast<Match>()
                        .Where(x => x.Value.Length > 0)
                        .Select(x => "*" + x.Value + "*"));
                }
                else if (last == "*")
                {
                    tmp.AddRange(Regex.Matches(filtertextpart, @"\w+").Cast<Match>()
                        .Where(x => x.Value.Length > 0)
                        .Select(x => prefix + x.Value + "*"));
                }
                else if (first == "*")
                {
                    tmp.AddRange(Regex.Matches(filtertextpart, @"\w+").Cast<Match>()
                        .Where(x => x.Value.Length > 0)
                        .Select(x => "*" + x.Value + suffix));
                }
                else
                {
                    // Punctuation splits a part into several words: with "AND", "a-b" gives "a*"
                    // and "b*". Words that parse as numbers, such as "2024", are added without
                    // wildcards.
                    foreach (Match match in Regex.Matches(filtertextpart, @"\w+").Cast<Match>().Where(x => x.Value.Length > 0))
                    {
                        if (double.TryParse(match.Value, out double number))
                            tmp.Add(match.Value);
                        else
                            tmp.Add(prefix + match.Value + suffix);
                    }
                }
            }

            // A single term is returned as it is. Several terms are joined with spaces and keep a
            // leading space: "AND" with "Foo Bar" gives " foo* bar*".
            if (tmp.Count == 1)
                return tmp[0];

            return tmp.Aggregate(string.Empty, (current, s) => current + " " + s);
        }

        // Funktion zum Anrufen
        public static bool PhoneCall(string phoneNumber, string text)
        {
            // A null number throws NullReferenceException here; an empty or whitespace-only number
            // throws the localized exception.
            phoneNumber = phoneNumber.Trim();
            if (phoneNumber.Length == 0)
            {
                throw new Exception(Program.Localized("No phone number given."));
            }

            var retval = tapiRequestMakeCall(phoneNumber, "TAPI Test", text, string.Empty);

            string message;
            // 0 returns true. Codes -4, -3 and -2 become an exception with a localized message.
            // Every other code reaches the default branch and returns true.
            switch (retval)
            {
                case 0:
                    {
                        return true;
                    }

                case -4: // TAPIERR_INVALDESTADDRESS
                    {
                        message = Program.Localized("The phone number is not valid.");
                        break;
                    }

                case -3: // TAPIERR_REQUESTQUEUEFULL
                    {
                        message = Program.Localized("Too many calls are waiting.");
                        break;
                    }

                case -2: // TAPIERR_NOREQUESTRECIPIENT
                    {
                        message = Program.Localized("No telephony program takes the call.");
                        break;
                    }

                default:
                    {
                        return true;
                    }
            }

            throw new Exception(message);
        }

        public static BitmapSource RenderToBitmap(FrameworkElement target)
        {
            // Convert.ToInt32 rounds the rendered size to whole pixels; an element that is not yet
            // laid out (size 0) falls back to 300 in that direction.
            int width = Convert.ToInt32(target.RenderSize.Width);
            if (width == 0)
                width = 300;

            int height = Convert.ToInt32(target.RenderSize.Height);
            if (height == 0)
                height = 300;

            // The descendant bounds give the size of the drawn rectangle, while the bitmap keeps
            // the RenderSize dimensions, so content beyond those is clipped.
            Rect rect = VisualTreeHelper.GetDescendantBounds(target);

            RenderTargetBitmap bmp = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);

            DrawingVisual dv = new DrawingVisual();
            using (var dc = dv.RenderOpen())
            {
                VisualBrush vb = new VisualBrush(target);
                // Drawing a VisualBrush into a separate DrawingVisual renders the element at the
                // origin regardless of its offset in its parent. The bitmap uses 96 DPI, so pixels
                // equal device-independent units.
                dc.DrawRectangle(vb, null, new Rect(new Point(), rect.Size));
            }
            bmp.Render(dv);
            return bmp;

        }

        [UsedByPlugins]
        public static void WaitCursor(bool show)
        {
            // Calls nest: show, show, hide keeps the wait cursor until the second hide. Only the
            // change from 0 to 1 sets the override cursor, and only the return to 0 clears it.
            if (show)
            {
                if (waitCursorCount == 0)
                    Mouse.OverrideCursor = Cursors.Wait;
                waitCursorCount++;
            }
            else
            {
                // Extra hide calls are clamped at zero, so they cannot leave the counter negative
                // and block the next show.
                waitCursorCount--;
                if (waitCursorCount < 0)
                    waitCursorCount = 0;
                if (waitCursorCount == 0)
                    Mouse.OverrideCursor = null;
            }
        }

        public static bool IsFieldForDesign(String fieldName, bool hasParent)
        {
            // Without a parent only "ID" is excluded; with a parent, "A5" to "A8" are excluded as
            // well.
            if (!hasParent)
                return fieldName != "ID";

            return !(
                fieldName == "ID" ||
                fieldName == "A5" ||
                fieldName == "A6" ||
                fieldName == "A7" ||
                fieldName == "A8"
                );
        }

        public static cFieldNames GetFieldsForShowDetailView(IServerConnector connector, string databaseObjectName)
        {
            // The lookup goes by the object's base name from the connector. For "CUS_COMP" an
            // entry under the exact object name wins; otherwise the base-name entry is used, then
            // the exact-name entry, and null when neither exists.
            string key = connector.GetDatabaseObjectBaseName(databaseObjectName);

            if (key == "CUS_COMP" && Basic_i_FieldNames_Per_DBO.DisplayFieldNames.ContainsKey(databaseObjectName))
                return Basic_i_FieldNames_Per_DBO.DisplayFieldNames[databaseObjectName];

            if (Basic_i_FieldNames_Per_DBO.DisplayFieldNames.ContainsKey(key))
                return Basic_i_FieldNames_Per_DBO.DisplayFieldNames[key];

            if (Basic_i_FieldNames_Per_DBO.DisplayFieldNames.ContainsKey(databaseObjectName))
                return Basic_i_FieldNames_Per_DBO.DisplayFieldNames[databaseObjectName];

            return null;
        }
        #endregion

        #region IMAPsupporthelper
        private static string DomainMapper(Match match)
        {
            // IdnMapping class with default property values.
            IdnMapping idn = new IdnMapping();
            // Group 1 is the "@" and group 2 the domain from the replace pattern in IsValidEmail.
            // IdnMapping converts internationalized domain names to their ASCII (punycode) form so
            // the ASCII-only check below can match them.
            string domainName = match.Groups[2].Value;
            try
            {
                // When the domain cannot be converted, the error is logged and the original domain
                // is kept, which then usually fails the pattern check.
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException e)
            {
                Log.Error(typeof(ClientMethods), e, "Invalid Mail Address\nPlease enter Valid Mail Address");
            }
            return match.Groups[1].Value + domainName;
        }

        public static bool IsValidEmail(string strIn)
        {
            // Several addresses are separated by ';'. Any empty entry, including the one a
            // trailing ';' creates, makes the whole input invalid; a null input throws.
            String[] adresses = strIn.Split(';');
            for (int i = 0; i < adresses.Length; i++)
            {
                if (string.IsNullOrEmpty(adresses[i].Trim()))
                    return false;
                adresses[i] = Regex.Replace(adresses[i].Trim(), @"(@)(.+)$", new MatchEvaluator(DomainMapper));
                if (Regex.IsMatch(adresses[i], @"^([^<]{1,64}<)?([\w-]+(\.[\w-]+)*)@([\w-]+(\.[\w-]+)+)(>)?$", RegexOptions.IgnoreCase) == false)
                    return false;
            }
            return true;
        }
        #endregion

        #region ErrorWarnings
        /// <summary>
        /// Uses the runtime type of instance for the log source and the message suffix; a null
        /// instance leaves both without a type.
        /// </summary>
        public static void ShowException(object instance, Exception exc, string message = null, bool log = false, LogLevel level = LogLevel.Error, [CallerMemberName] string callerFnName = null)
        {
            Type type = null;
            if (instance != null)
                type = instance.GetType();
            ShowException(type, exc, message, log, level, callerFnName);
        }
        public static void ShowException(Type type, Exception exc, string message = null, bool log = false, LogLevel level = LogLevel.Error, [CallerMemberName] string callerFnName = null)
        {
            // Cancellations are never shown. Pending network error handlers also suppress the
            // dialog, but logging below still runs in both cases.
            bool showMessage = !(exc is OperationCanceledException);
            if (NetworkErrorManager.Instance.PendingErrorhandlers)
                showMessage = false;

            // Logging is opt-in through log. Error and any level without its own case go to
            // Log.Error.
            if (log)
            {
                switch (level)
                {
                    case LogLevel.Trace:
                        {
                            Log.Trace(type, message, exc, null, callerFnName);
                            break;
                        }

                    case LogLevel.Debug:
                        {
                            Log.Debug(type, message, exc, null, callerFnName);
                            break;
                        }

                    case LogLevel.Info:
                        {
                            Log.Info(type, message, exc, null, callerFnName);
                            break;
                        }

                    case LogLevel.Warn:
                        {
                            Log.Warn(type, message, exc, null, callerFnName);
                            break;
                        }

                    case LogLevel.Fatal:
                        {
                            Log.Fatal(type, message, exc, null, callerFnName);
                            break;
                        }

                    default:
                        {
                            Log.Error(type, message, exc, null, callerFnName);
                            break;
                        }
                }
            }

            // Exceptions the login manager suppresses are still logged but never shown.
            if (LoginManager.IsExceptionSuppressed(exc))
                return;

            MessageBoxImage image = level.ToMessageBoxImage();

            if (showMessage)
            {
                RunOnUiThread(new Action(() =>
                {
                    string emessage;
                    // The dialog shows the caller's message, then the exception message. When both
                    // type and caller are known, a "Type.Member" line is added; callerFnName is
                    // filled in by the compiler at the call site.
                    if (message == null)
                        emessage = exc.Message;
                    else
                        emessage = message + Environment.NewLine + exc.Message;

                    if (type != null && callerFnName != null)
                        emessage = $"{emessage}{Environment.NewLine}{type}.{callerFnName}";

                    ShowMessageBox(emessage, DialogButtons.Ok, null, image);
                }));
            }
        }

        /// <summary>
        /// Same behaviour as the object-based overload, with instance moved after log; kept for
        /// existing callers.
        /// </summary>
        [Obsolete("Use ShowException(object instance, Exception exc, string message = null, bool log = false, LogLevel level = LogLevel.Error, [CallerMemberName] string callerFnName = null)")]
        public static void ShowException(Exception exc, string message = null, bool log = false, object instance = null, LogLevel level = LogLevel.Error, [CallerMemberName] string callerFnName = null)
        {
            Type type = null;
            if (instance != null)
                type = instance.GetType();
            ShowException(type, exc, message, log, level, callerFnName);
        }

        static void RunOnUiThread(object a)
        {
            Action argm = (Action)a;
            // On the UI thread the action runs at once. From any other thread a thread-pool task
            // makes a blocking Dispatcher.Invoke, so the caller returns without waiting for the
            // action to finish.
            if (Application.Current.Dispatcher.CheckAccess())
                argm.Invoke();
            else
                Task.Run(() => Application.Current.Dispatcher.Invoke(() => argm.Invoke()));
        }

        #endregion
    }
}
