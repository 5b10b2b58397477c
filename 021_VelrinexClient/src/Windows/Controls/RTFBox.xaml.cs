/*
 * Wraps a DevExpress rich text editor in a WPF user control that reads and writes its content as
 * RTF, HTML or plain text. Text given before the editor has loaded is held in fields (strHtmlPath,
 * m_strHtmlText, m_strRtfText1, insertTextAfterInsertTM). It is applied once, either by
 * RichEditControl_Loaded or earlier by ApplyChanges, and firstLoad keeps it from being inserted
 * twice. Editor content changes reach TextChanged subscribers through TaskBeforeTextChanged, which
 * stays silent while allowTextChanged is off or the editor is unmodified, so text set by code does
 * not count as an edit. Text modules are picked in a filtered selection view opened by
 * StartInsertTextModule, then fetched by record id in InsertTextModule and inserted at the caret
 * by InsertRTF.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Commands;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Types;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für RTFBox.xaml
    /// </summary>
    public partial class RTFBox : UserControl, IDisposable
    {
        /// <summary>
        /// Created in the static constructor and only used to stamp the TextChangedEventArgs built
        /// in TaskBeforeTextChanged; subscribers are reached through the TextChanged delegate, not
        /// by routing.
        /// </summary>
        public static readonly RoutedEvent TextChangedEvent;

        /// <summary>
        /// Applied to both the editor and the bar manager in each constructor and replaced by an
        /// empty name in Dispose.
        /// </summary>
        private const string EditorThemeName = "EditorTheme";
        /// <summary>
        /// The PlainText setter compares the document's default font name with this value; on a
        /// match it applies the client default font through SetDefaultFont.
        /// </summary>
        private const string LibraryDefaultFontName = "LibraryDefaultFont";
        /// <summary>
        /// This field and the two below name the columns that StartInsertTextModule filters text
        /// modules on.
        /// </summary>
        private const string ExistingTextFieldName = "ExistingTextField";
        private const string UserFieldName = "UserField";
        private const string GroupFieldName = "GroupField";

        private VelrinexDesktop Desktop { get; set; }

        private IServerConnector Connector { get; set; }

        // track changes to VelrinexDetailViewEx parent view using properties instead of transmit to every internal function as parameter
        private VelrinexDetailViewEx CmoDetailViewEx { get; set; }

        /// <summary>
        /// Set by ShowHTMLFile while the editor is not loaded; RichEditControl_Loaded prefers it
        /// over any held HTML or RTF text.
        /// </summary>
        private string strHtmlPath = string.Empty;
        private bool bInitMode = true;

        // Fix für nach dem ersten Öffnen des Fensters
        private bool allowTextChanged = true;

        /// <summary>
        /// True until RichEditControl_Loaded or ApplyChanges has run once; held HTML and RTF text
        /// is only inserted while it is true, so a WPF Loaded event that fires again does not
        /// insert it a second time.
        /// </summary>
        private bool firstLoad = true;
        /// <summary>
        /// Guards the one-time setup in CreateRTFControl, which both constructors may call.
        /// </summary>
        private bool rtfControlCreated;

        // hold text that should be set lazy (needed to avoid immidiate display delay)
        private string m_strRtfText1 = string.Empty;
        /// <summary>
        /// The text setters keep at most one of the two held fields filled: setting HTML empties
        /// the RTF field and the other way round, so RichEditControl_Loaded picks the format that
        /// was set last.
        /// </summary>
        private string m_strHtmlText = string.Empty;

        /// <summary>
        /// Backing delegate of TextChanged; TaskBeforeTextChanged copies it to a local before the
        /// null check and the call.
        /// </summary>
        private TextChangedEventHandler TextChangedEventHandler;

        // RTF to be inserted at the caret once the editor has been loaded
        private string insertTextAfterInsertTM = string.Empty;


        /// <summary>
        /// The accessors swap the delegate in a compare-exchange loop, so two threads subscribing
        /// at the same time cannot overwrite each other's handler.
        /// </summary>
        public event TextChangedEventHandler TextChanged
        {
            add
            {
                var textChangedEventHandler1 = this.TextChangedEventHandler;
                TextChangedEventHandler comparand;
                do
                {
                    comparand = textChangedEventHandler1;
                    TextChangedEventHandler value2 = (TextChangedEventHandler)System.Delegate.Combine((System.Delegate) comparand, (System.Delegate) value);
                    // CompareExchange stores value2 only if the field still equals comparand and
                    // returns the value it found; if another thread changed it meanwhile, the loop
                    // retries with that newer delegate.
                    textChangedEventHandler1 = System.Threading.Interlocked.CompareExchange<TextChangedEventHandler>(ref this.TextChangedEventHandler, value2, comparand);
                }
                while ((object)textChangedEventHandler1 != (object)comparand);
            }
            remove
            {
                var textChangedEventHandler1 = this.TextChangedEventHandler;
                TextChangedEventHandler comparand;
                do
                {
                    comparand = textChangedEventHandler1;
                    TextChangedEventHandler value2 = (TextChangedEventHandler)System.Delegate.Remove((System.Delegate) comparand, (System.Delegate) value);
                    textChangedEventHandler1 = System.Threading.Interlocked.CompareExchange<TextChangedEventHandler>(ref this.TextChangedEventHandler, value2, comparand);
                }
                while ((object)textChangedEventHandler1 != (object)comparand);
            }
        }
        /// <summary>
        /// Hides UserControl.Focus with new rather than overriding it, so only calls made through
        /// an RTFBox reference move focus into the editor.
        /// </summary>
        public new void Focus()
        {
            richEditControl.Focus();
        }

        static RTFBox()
        {
            RTFBox.TextChangedEvent = EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RTFBox));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RTFBox"/> class.
        /// </summary>
        /// <param name="desktop">The desktop.</param>
        /// <param name="connector">The connector.</param>
        /// <param name="detailViewEx">The detail view ex.</param>
        /// <param name="bCreateRTFControl">if set to <c>true</c> [b create RTF control].</param>
        public RTFBox(VelrinexDesktop desktop, IServerConnector connector, VelrinexDetailViewEx detailViewEx, bool bCreateRTFControl)
		{
			// Must run first, because every step below uses elements declared in the XAML, such as
			// richEditControl and barManager.
			this.InitializeComponent();

            this.Desktop = desktop;
            this.Connector = connector;
            this.CmoDetailViewEx = detailViewEx;

            // Without this call the menu headers and ruler settings keep their XAML values until a
            // caller runs CreateRTFControl.
            if (bCreateRTFControl)
                  CreateRTFControl();

            ThemeManager.SetThemeName(this.richEditControl, EditorThemeName);
            ThemeManager.SetThemeName(this.barManager, EditorThemeName);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RTFBox"/> class.
        /// </summary>
        /// <param name="desktop">The desktop.</param>
        /// <param name="connector">The connector.</param>
        public RTFBox(VelrinexDesktop desktop, IServerConnector connector)
        {
            this.InitializeComponent();

            this.Desktop = desktop;
            this.Connector = connector;
            // Without a detail view, MenuItem_Click opens the text module selection itself instead
            // of passing it to the view's active field.
            this.CmoDetailViewEx = null;

            CreateRTFControl();

            ThemeManager.SetThemeName(this.richEditControl, EditorThemeName);
            ThemeManager.SetThemeName(this.barManager, EditorThemeName);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Drops the references to desktop, connector and detail view, and empties the theme
            // names on the editor and on the box itself.
            this.Desktop = null;
            this.Connector = null;
            this.CmoDetailViewEx = null;

            if (this.richEditControl != null)
            {
                ThemeManager.SetThemeName(this.richEditControl, string.Empty);
            }
            ThemeManager.SetThemeName(this, string.Empty);
        }

        /// <summary>
        /// Hooked to the editor's ContentChanged in RichEditControl_Loaded; raises TextChanged only
        /// when changes are allowed, the editor reports Modified and a subscriber exists.
        /// </summary>
        private void TaskBeforeTextChanged(object sender, EventArgs e)
        {
            if (!this.allowTextChanged)
                return;
            // Modified is reset after every load done by code (RichEditControl_Loaded,
            // SetTextAutomatic, CreateRTFControl), so content set that way raises nothing until
            // the user edits.
            if (!this.richEditControl.Modified)
                return;
            TextChangedEventHandler textChangedEventHandler = this.TextChangedEventHandler;
            if (textChangedEventHandler == null)
                return;
            textChangedEventHandler(this, new TextChangedEventArgs(RTFBox.TextChangedEvent, UndoAction.None));
        }

        /// <summary>
        /// Gets a value indicating whether this instance is last line.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is last line; otherwise, <c>false</c>.
        /// </value>
		public bool IsLastLine
		{
			get
			{
				return this.richEditControl.IsInitialized;
			}
		}

        /// <summary>
        /// Creates the RTF control.
        /// </summary>
		public void CreateRTFControl()
		{
            // The headers and ruler settings are set only on the first call; later calls only
            // reset Modified.
            if (rtfControlCreated == false)
            {
                this.MenuInsertTextModuleMain.Header = ClientResources.Global__rtfBox_miInsertTextModuleOuter_Header;
                this.MenuInsertTextModule.Header = ClientResources.Global__rtfBox_miInsertTextModuleInner_Header;
                this.richEditControl.HorizontalRulerOptions.Visibility = RichEditRulerVisibility.Hidden;
                this.richEditControl.VerticalRulerOptions.Visibility = RichEditRulerVisibility.Hidden;

                rtfControlCreated = true;
            }

            // Marks the current content as unchanged, so TaskBeforeTextChanged stays silent until
            // the next edit.
            this.richEditControl.Modified = false;
        }

        /// <summary>
        /// Applies what was held before load, checking in this order: HTML file path, held HTML,
        /// held RTF or plain text, then a lone pending text module. The pending module is appended
        /// after a file, HTML or RTF text, but not after plain text.
        /// </summary>
        private void RichEditControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The default font is set with allowTextChanged off, so the font change raises no
            // TextChanged; the finally block restores the earlier value even if SetDefaultFont
            // throws.
            if (this.richEditControl.Name != null)
            {
                bool textChangedAllowed = this.allowTextChanged;
                try
                {
                    this.allowTextChanged = false;
                    this.SetDefaultFont();
                }
                finally
                {
                    this.allowTextChanged = textChangedAllowed;
                }
            }

            try
            {
                var document = this.richEditControl.Document;

                // Unlike the held texts, the file path does not depend on firstLoad and is never
                // cleared, so each Loaded event loads the file again.
                if (this.strHtmlPath != string.Empty)
                {
                    this.richEditControl.LoadDocument(this.strHtmlPath, DocumentFormat.Html);

                    if (this.insertTextAfterInsertTM != string.Empty)
                        document.InsertRtfText(document.CaretPosition, this.insertTextAfterInsertTM);
                }
                else if (this.m_strHtmlText != string.Empty && this.firstLoad)
                {
                    document.InsertHtmlText(document.CaretPosition, this.m_strHtmlText);

                    if (this.insertTextAfterInsertTM != string.Empty)
                        document.InsertRtfText(document.CaretPosition, this.insertTextAfterInsertTM);
                }
                else if (this.m_strRtfText1 != string.Empty && this.firstLoad)
                {
                    // Text from PlainText shares this field with RTF, so the prefix decides:
                    // "{\rtf1\ansi…" is inserted as RTF, "Hello" as plain text.
                    if (this.IsRTF(this.m_strRtfText1))
                    {
                        document.InsertRtfText(document.CaretPosition, this.m_strRtfText1);

                        if (this.insertTextAfterInsertTM != string.Empty)
                            document.InsertRtfText(document.CaretPosition, this.insertTextAfterInsertTM);
                    }
                    else
                    {
                        document.InsertText(document.CaretPosition, this.m_strRtfText1);
                    }

                    // Only the RTF field is emptied here; held HTML stays, and the false firstLoad
                    // keeps it from being inserted again.
                    this.m_strRtfText1 = string.Empty;
                }
                else if (this.insertTextAfterInsertTM != string.Empty)
                {
                    document.InsertRtfText(document.CaretPosition, this.insertTextAfterInsertTM);
                    this.insertTextAfterInsertTM = string.Empty;
                }
            }
            catch (Exception error)
            {
                // The error is logged and not rethrown, so the ContentChanged hook below is still
                // attached.
                this.LogException(error, null, true, global::Common.Logging.LogLevel.Error, $"{System.Reflection.Assembly.GetExecutingAssembly().GetName().Name} Controls");
            }
            finally
            {
                // Cleared even after a failure, so the held text is not tried again on a later
                // Loaded event.
                this.firstLoad = false;
            }

            // Keyboard tab navigation then skips the wrapper itself.
            this.IsTabStop = false;
            // Removing before adding leaves exactly one subscription however often Loaded fires;
            // removing a handler that was never added does nothing.
            this.richEditControl.ContentChanged -= this.TaskBeforeTextChanged;
            this.richEditControl.ContentChanged += this.TaskBeforeTextChanged;
            // Content inserted above counts as unchanged, so it does not raise TextChanged.
            this.richEditControl.Modified = false;
        }

        /// <summary>
        /// Gets or sets the HTML text.
        /// </summary>
        /// <value>
        /// The HTML text.
        /// </value>
		public string HtmlText
		{
			// While the editor exists its HtmlText is returned even before load, so held HTML is
			// only visible after RichEditControl_Loaded or ApplyChanges.
			get
			{
                if (this.richEditControl == null) return this.m_strHtmlText;

                return this.richEditControl.HtmlText;
			}
			// A loaded editor takes the value directly; otherwise it is held, and held RTF is
			// emptied so that RichEditControl_Loaded takes the HTML branch.
			set
			{
                if (this.richEditControl != null)
                {
                    if (this.richEditControl.IsLoaded)
                    {
                        this.richEditControl.HtmlText = value;
                    }
                    else
                    {
                        this.m_strRtfText1 = string.Empty;
                        this.m_strHtmlText = value;
                    }
                }
                else
                {
                    this.m_strRtfText1 = string.Empty;
                    this.m_strHtmlText = value;
                }
			}
		}

        /// <summary>
        /// Gets or sets the RTF text.
        /// </summary>
        /// <value>
        /// The RTF text.
        /// </value>
		public string RtfText
		{
			get
			{
                if (this.richEditControl == null)
                    return this.m_strRtfText1;
                return this.richEditControl.RtfText;
			}
			// A loaded editor takes the value at once; if that throws, the error is logged and the
			// value is held like for an unloaded editor, with held HTML emptied.
			set
			{
                if (this.richEditControl != null)
                {
                    if ( this.richEditControl.IsLoaded )
                    {
                        try
                        {
                            this.richEditControl.RtfText = value;
                        }
                        catch ( Exception error )
                        {
                            this.LogException(error, null, true, global::Common.Logging.LogLevel.Error, $"{System.Reflection.Assembly.GetExecutingAssembly().GetName().Name} Controls");
                            this.m_strRtfText1 = value;
                            this.m_strHtmlText = String.Empty;
                        }
                    }
                    else 
                    {
                        this.m_strRtfText1 = value;
                        this.m_strHtmlText = string.Empty;
                    }
                }
                else 
                {
                    this.m_strRtfText1 = value;
                    this.m_strHtmlText = string.Empty;
                }
			}
		}

        /// <summary>
        /// Gets or sets the plain text.
        /// </summary>
        /// <value>
        /// The plain text.
        /// </value>
		public string PlainText
		{
			// Without an editor it returns the RTF field, because plain text set before load is
			// held there too.
			get
			{
                if (this.richEditControl == null)
                    return this.m_strRtfText1;
			    return this.richEditControl.Text;
			}
			set
			{
                if (this.richEditControl != null)
                {
                    if ( this.richEditControl.IsLoaded )
                    {
                        try
                        {
                            // After the text is replaced, a document whose default font is
                            // LibraryDefaultFontName gets the client default font instead.
                            this.richEditControl.Text = value;

                            if (this.richEditControl.Document.DefaultCharacterProperties.FontName == LibraryDefaultFontName)
                            {
                                this.SetDefaultFont();
                            }
                        }
                        catch (Exception error)
                        {
                            this.LogException(error, null, true, global::Common.Logging.LogLevel.Error, $"{System.Reflection.Assembly.GetExecutingAssembly().GetName().Name} Controls");
                            this.m_strRtfText1 = value;
                            this.m_strHtmlText = String.Empty;
                        }
                    }
                    else
                    {
                        this.m_strRtfText1 = value;
                        this.m_strHtmlText = string.Empty;
                    }
                }
                else
                {
					this.m_strRtfText1 = value;
                    this.m_strHtmlText = string.Empty;
                }
			}
		}

        /// <summary>
        /// Determines whether this instance is read only.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </returns>
		public bool IsReadOnly
		{
			// Setting this also hides MenuMain and disables barCommon, so read-only mode offers
			// neither the text module menu nor the toolbar commands.
			get
			{
                return richEditControl.ReadOnly;
			}
			set
			{
                this.richEditControl.ReadOnly = value;
                this.MenuMain.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                this.barCommon.IsEnabled = !value;
			}
        }

        /// <summary>
        /// Any grid line setting other than Hidden counts as visible; setting false hides the
        /// lines, setting true shows them.
        /// </summary>
        private bool TableGridLinesVisible
        {
            get
            {
                return this.richEditControl.TableOptions.GridLines != RichEditTableGridLinesVisibility.Hidden;
            }
            set
            {
                this.richEditControl.TableOptions.GridLines = value ? RichEditTableGridLinesVisibility.Visible : RichEditTableGridLinesVisibility.Hidden;
            }
        }

        /// <summary>
        /// Adds a separator and a check item to the context menu only while table grid lines are
        /// shown; clicking the item hides them.
        /// </summary>
        private void richEditControl_PopupMenuShowing(object sender, DevExpress.Xpf.RichEdit.PopupMenuShowingEventArgs e)
        {
            if( this.TableGridLinesVisible )
            {
                e.Menu.Items.Add(new DevExpress.Xpf.Bars.BarItemSeparator());

                var item = new BarCheckItem()
                {
                    Content = "Tabellenlinien ausblenden",
                    IsChecked = false,
                };

                item.ItemClick += (s, e) =>
                {
                    this.TableGridLinesVisible = false;
                };

                e.Menu.Items.Add(item);
            }
        }

        /// <summary>
        /// Reacts only to MenuInsertTextModule. Inside a detail view, focus goes to the editor and
        /// the view's active VelrinexControlField starts the insertion; otherwise this box opens
        /// the selection itself.
        /// </summary>
        private async void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null || menuItem.Name != nameof(MenuInsertTextModule))
                return;

            if (this.CmoDetailViewEx != null)
            {
                this.Focus();

                VelrinexControlField controlField = this.CmoDetailViewEx.ActiveControl as VelrinexControlField;
                if (controlField != null)
                    controlField.StartInsertTextModule();

                return;
            }

            await this.StartInsertTextModule();
        }

        /// <summary>
        /// Starts the insert text module.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task StartInsertTextModule()
		{
            // Builds the filter for the selection. The first comparison asks for ExistingTextField
            // equal to false when the editor is empty and to true when it holds text.
            Velrinex.Database.cFilter textFilter = new Velrinex.Database.cFilter();
            textFilter.Comparisons.Add(this.richEditControl.Text == string.Empty
                ? new Velrinex.Database.cFilterComparison(ExistingTextFieldName, eFieldComparison.Equal, false)
                : new Velrinex.Database.cFilterComparison(ExistingTextFieldName, eFieldComparison.Equal, true));

            // Both columns empty: a text module assigned to neither a user nor a group.
            Velrinex.Database.cFilter unassignedFilter = new Velrinex.Database.cFilter();
            unassignedFilter.Comparisons.Add(new Velrinex.Database.cFilterComparison(GroupFieldName, eFieldComparison.IsEmpty, (object)null));
            unassignedFilter.Comparisons.Add(new Velrinex.Database.cFilterComparison(UserFieldName, eFieldComparison.IsEmpty, (object)null));

            Velrinex.Database.cFilter assignmentFilter = new Velrinex.Database.cFilter();
            // The three parts are joined with OR: unassigned, assigned to the active user's GUID,
            // or assigned to the user's active client group.
            assignmentFilter.Comparisons.Add(new Velrinex.Database.cFilterComparison(eFieldConjunction.OR, unassignedFilter));
            assignmentFilter.Comparisons.Add(new Velrinex.Database.cFilterComparison(eFieldConjunction.OR, UserFieldName, eFieldComparison.Equal, this.Connector.GetActiveUserData().GUID));
            assignmentFilter.Comparisons.Add(new Velrinex.Database.cFilterComparison(eFieldConjunction.OR, GroupFieldName, eFieldComparison.Equal, this.Connector.GetActiveUserData().ActiveClientGroup));

            textFilter.Comparisons.Add(new Velrinex.Database.cFilterComparison(assignmentFilter));

            // Opens the MUN_TextbausteinViewEx selection with this box and the filter built above.
            await this.Desktop.ShowSelectionAsync(this, "MUN_TextbausteinViewEx", textFilter, null, false);
		}

        /// <summary>
        /// Inserts the text module.
        /// </summary>
        /// <param name="connector">The connector.</param>
        /// <param name="recordGuid">The record unique identifier.</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task InsertTextModule(IServerConnector connector, string recordGuid)
		{
			// Reads the MUN_TextbausteinViewEx row with the given RecordGuid and inserts its
			// Baustein field at the caret. If no row matches, nothing happens; a null field
			// becomes an empty string through Convert.ToString, and InsertRTF then clears the
			// editor.
			try
			{
                Velrinex.Database.cFilter filter = new Velrinex.Database.cFilter();
				filter.Comparisons.Add(new Velrinex.Database.cFilterComparison("RecordGuid", eFieldComparison.Equal, recordGuid));

			    ServerConnectorDataTable serverConnectorDataTable = new ServerConnectorDataTable(connector, "MUN_TextbausteinViewEx");

				await serverConnectorDataTable.Open(filter, null);

				if (serverConnectorDataTable.RowCount > 0)
				{
					this.InsertRTF(Convert.ToString(serverConnectorDataTable.Item("Baustein")));
				}
			}
			catch (Exception error)
            {
                this.LogException(error, null, true, global::Common.Logging.LogLevel.Error, $"{System.Reflection.Assembly.GetExecutingAssembly().GetName().Name} Controls");
                // Logged first, then shown to the user with the exception message appended to the
                // localized text.
                VelrinexMessageBox.Show(ClientResources.Global__msgTextModuleInsertError + error.Message, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
			}
        }

        /// <summary>
        /// Saves the HTML.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void SaveHTML(string fileName)
		{
			this.richEditControl.SaveDocument(fileName, DocumentFormat.Html);
        }

        /// <summary>
        /// Shows the HTML file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void ShowHTMLFile(string fileName)
        {
			// A loaded editor opens the file at once; otherwise only the path is kept for
			// RichEditControl_Loaded.
			if (this.richEditControl != null && this.richEditControl.IsLoaded)
			{
				this.richEditControl.LoadDocument(fileName, DocumentFormat.Html);
				return;
			}

			this.strHtmlPath = fileName;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
		{
            // Replaces the whole document text with an empty string.
            this.richEditControl.Document.Text = string.Empty;
		}

        /// <summary>
        /// Inserts the text.
        /// </summary>
        /// <param name="text">The text.</param>
        public void InsertText(string text)
		{
			try
			{
                // Inserts at the caret without waiting for the editor to load; any error is logged
                // and swallowed.
                this.richEditControl.Document.InsertText(this.richEditControl.Document.CaretPosition, text);
			}
			catch (Exception error)
			{
				this.LogException(error, null, true, global::Common.Logging.LogLevel.Error, $"{System.Reflection.Assembly.GetExecutingAssembly().GetName().Name} Controls");
			}
        }

        /// <summary>
        /// Is RTF.
        /// </summary>
        /// <param name="rtf">The RTF.</param>
        /// <returns></returns>
        public bool IsRTF(string rtf)
        {
            // Checks the first six characters exactly and with case: "{\rtf1…" is RTF, while "
            // {\rtf1" with a leading space or any string under six characters is not. A null
            // argument throws on Length.
            if (rtf.Length >= 6)
            {
                return rtf.Substring(0, 6) == "{\\rtf1";
            }
            return false;
        }

        /// <summary>
        /// Is HTML.
        /// </summary>
        /// <param name="rtf">The RTF.</param>
        /// <returns></returns>
        public bool IsHTML(string rtf)
        {
            // Only an exact lowercase "<html>" prefix counts, so "<HTML>" or "<!DOCTYPE html>…" is
            // not HTML and SetTextAutomatic treats it as plain text.
            if (this.IsRTF(rtf))
                return false;
            if (rtf.Length >= 6)
            {
                return rtf.Substring(0, 6) == "<html>";
            }
            return false;
        }

        /// <summary>
        /// Sets the text automatic.
        /// </summary>
        /// <param name="text">The text.</param>
        public void SetTextAutomatic(string text)
		{
            // Chooses RtfText, HtmlText or PlainText by the text's prefix, with TextChanged
            // suppressed while the text is set.
            this.allowTextChanged = false;
            try
            {
                if (this.IsRTF(text))
                    this.RtfText = text;
                else
                    if (this.IsHTML(text))
                        this.HtmlText = text;
                    else
                        this.PlainText = text;
            }
            finally
            {
                // allowTextChanged is set to true, not to its earlier value, and Modified is reset
                // so the new text counts as unchanged.
                this.allowTextChanged = true;
                this.richEditControl.Modified = false;
            }
        }

        /// <summary>
        /// Inserts the RTF.
        /// </summary>
        /// <param name="rtf">The RTF.</param>
        public void InsertRTF(string rtf)
		{
            // A null or empty module clears the whole document instead of inserting nothing.
            if (rtf == null || rtf == string.Empty)
            {
                this.Clear();
                return;
            }
			try
			{
				// Before load the text waits for RichEditControl_Loaded; a second call before then
				// replaces the first, so only the last one is inserted.
				if (this.richEditControl.IsLoaded)
				{
                    this.richEditControl.Document.InsertRtfText(this.richEditControl.Document.CaretPosition, rtf);
                }
                else
                {
                    this.insertTextAfterInsertTM = rtf;
                }
			}
			catch (Exception error)
			{
				this.LogException(error, error.Message, true, global::Common.Logging.LogLevel.Error, $"{System.Reflection.Assembly.GetExecutingAssembly().GetName().Name} Controls");
			}
        }

        /// <summary>
        /// Gets the RTF.
        /// </summary>
        /// <returns></returns>
        public string GetRTF()
        {
            // Non-empty content or a missing editor gives RtfText; a loaded empty editor gives
            // PlainText, which is an empty string.
            if (this.richEditControl == null || this.richEditControl.Text != string.Empty)
                return this.RtfText;
            return this.PlainText;
        }

        /// <summary>
        /// Gets the HTML.
        /// </summary>
        /// <returns></returns>
        public string GetHTML()
        {
            // Same choice as GetRTF, with HtmlText in place of RtfText.
            if (this.richEditControl == null || this.richEditControl.Text != string.Empty)
                return this.HtmlText;
            return this.PlainText;
        }

        /// <summary>
        /// Shows the I-beam cursor and, if the editor's focus scope records a focused element,
        /// moves focus to that element.
        /// </summary>
        private void RichEditControl_GotFocus(object sender, RoutedEventArgs e)
		{
            this.richEditControl.Cursor = Cursors.IBeam;

			if (FocusManager.GetFocusedElement(this.richEditControl) != null)
			{
				FocusManager.GetFocusedElement(this.richEditControl).Focus();
			}
		}

		public bool IsRtfEditorFocused()
		{
			// Compares the element focused in the editor's scope with the keyboard focus; when
			// both are null the result is also true.
			return FocusManager.GetFocusedElement(this.richEditControl) == Keyboard.FocusedElement;
		}

        /// <summary>
        /// Does nothing without an editor or document; otherwise it sets the document's default
        /// font name and size from ClientMethods, casting the size to float.
        /// </summary>
        private void SetDefaultFont()
        {
            if (this.richEditControl == null
                || this.richEditControl.Document == null)
            {
                return;
            }

            this.richEditControl.Document.DefaultCharacterProperties.FontName = ClientMethods.DefaultFontName;
            this.richEditControl.Document.DefaultCharacterProperties.FontSize = new float?((float)ClientMethods.DefaultFontSize);
        }

        /// <summary>
        /// Maps three bar buttons by name to the DevExpress undo, redo and select-all commands;
        /// other items leave e.Handled false.
        /// </summary>
        private void barManager_ItemClick(object sender, ItemClickEventArgs e)
        {
            BarButtonItem barButtonItem = e.Item as BarButtonItem;
            if (barButtonItem == null)
                return;

            string name = barButtonItem.Name;
            if (name == "biEditUndo")
            {
                new UndoCommand((IRichEditControl)this.richEditControl).Execute();
                e.Handled = true;
            }
            else if (name == "biEditRedo")
            {
                new RedoCommand((IRichEditControl)this.richEditControl).Execute();
                e.Handled = true;
            }
            else if (name == "biSelectAll")
            {
                new SelectAllCommand((IRichEditControl)this.richEditControl).Execute();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Gets or sets whether the editor's text was changed since it was loaded or last reset.
        /// </summary>
        public bool IsModified
        {
            get
            {
                // Reads the editor's own flag, which this class resets after each load done by
                // code.
                return this.richEditControl.Modified;
            }
            set
            {
                this.richEditControl.Modified = value;
            }
        }

        /// <summary>
        /// Shows or hides the text-module menu above the editor.
        /// </summary>
        public bool ShowHeader
        {
            get
            {
                return this.MenuMain.Visibility == Visibility.Visible;
            }
            set
            {
                // Sets the same MenuMain visibility as IsReadOnly, so whichever is set last
                // decides.
                this.MenuMain.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets whether the text holds no line break.
        /// </summary>
        public bool IsSingleLine
        {
            get
            {
                // Both carriage return and line feed count, so "a\nb" and "a\rb" are both
                // multi-line.
                return this.richEditControl.Text.IndexOfAny(new[] { '\r', '\n' }) < 0;
            }
        }

        /// <summary>
        /// Gets whether the caret stands after the last character.
        /// </summary>
        public bool IsCaretAtEnd
        {
            get
            {
                // Uses >=, so with text "abc" a caret at position 3 or beyond counts as the end.
                return this.richEditControl.Document.CaretPosition.ToInt() >= this.richEditControl.Text.Length;
            }
        }

        /// <summary>
        /// The file the document was last saved to as HTML; setting it saves the document there.
        /// </summary>
        public string HTMLFileName
        {
            get
            {
                return this.htmlFileName;
            }
            // Each assignment saves the document to that file at once, even when the same name is
            // set again.
            set
            {
                this.htmlFileName = value;
                this.SaveHTML(value);
            }
        }

        private string htmlFileName = string.Empty;

        /// <summary>
        /// Opens an RTF file. Before the editor is loaded its text is held and applied in
        /// RichEditControl_Loaded, as RtfText does.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void Open(string fileName)
        {
            // A loaded editor opens the file as RTF; otherwise its text goes through RtfText,
            // which holds it and clears held HTML.
            if (this.richEditControl != null && this.richEditControl.IsLoaded)
            {
                this.richEditControl.LoadDocument(fileName, DocumentFormat.Rtf);
                return;
            }

            this.RtfText = System.IO.File.ReadAllText(fileName);
        }

        /// <summary>
        /// Puts the caret at the start of the document and brings it into view.
        /// </summary>
        public void ScrollToStart()
        {
            // The caret is moved to the start before ScrollToCaret, which scrolls to wherever the
            // caret is.
            this.richEditControl.Document.CaretPosition = this.richEditControl.Document.Range.Start;
            this.richEditControl.ScrollToCaret();
        }

        /// <summary>
        /// Hands text that was set before the editor was loaded (held for RichEditControl_Loaded)
        /// to the editor, so that HtmlText and RtfText read it also from an editor that was never
        /// shown, as when a mail is sent without being displayed. A pending text module stays
        /// pending.
        /// </summary>
        public void ApplyChanges()
        {
            // Returns when the editor is loaded, since RichEditControl_Loaded then handles the
            // held text, or when the held text has already been applied.
            if (this.richEditControl.IsLoaded || !this.firstLoad)
                return;

            // Held HTML wins over held RTF, as in RichEditControl_Loaded; RTF versus plain text is
            // again decided by IsRTF.
            if (this.m_strHtmlText != string.Empty)
                this.richEditControl.HtmlText = this.m_strHtmlText;
            else if (this.m_strRtfText1 != string.Empty)
            {
                if (this.IsRTF(this.m_strRtfText1))
                    this.richEditControl.RtfText = this.m_strRtfText1;
                else
                    this.richEditControl.Text = this.m_strRtfText1;
                this.m_strRtfText1 = string.Empty;
            }
            // The held text is in the editor now, so a later first load does not insert it again.
            this.firstLoad = false;
        }

        /// <summary>
        /// Remembers the box's named text boxes (RememberControl); the rich text itself is not
        /// remembered.
        /// </summary>
        public void LoadSaveRememberControlAndSaveNames()
        {
            RememberControl.LoadSave(this);
        }
    }
}
