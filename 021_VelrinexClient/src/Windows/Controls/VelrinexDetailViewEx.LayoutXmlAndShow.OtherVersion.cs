/*
 * Saves, restores and tidies the layout of a detail view control. SaveDesign looks up a design row
 * for the current user, a looked-up type value and a name, then either creates a setting or, once
 * the user confirms, overwrites its layout; both paths store SerializeLayout output. GetLayoutXml
 * writes the layout control to an XML string, optionally between two Lua hooks. Other members set
 * bar item icons from path markup, load detail grid settings and Lua extension plugins, remove
 * elements while unregistering their names, and hide layout groups that hold no content before
 * Show applies user settings.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx
{
    #region METHODS

    /// <summary>
    /// Returns true only when a row was created or overwritten; a declined overwrite or any
    /// exception returns false. SelectedDesignName switches to name before the lookup and goes back
    /// only when the user declines, so after an exception it keeps the new name.
    /// </summary>
    private async Task<bool> SaveDesign(string name)
    {
        var saved = false;

        try
        {
            // Cleared before any other step, so it is reset even when the save is later declined
            // or fails.
            CurrentExtensionModels = null;

            var previousName = SelectedDesignName;
            SelectedDesignName = name;

            var designTable = new ServerConnectorDataTable(Connector, "Kleinverteiler", (cFieldNames)null);

            // Three ANDed comparisons: the column named by resource 17108 equals the current
            // user's name, the column named by resource 17088 equals resource value 91126, and
            // Name equals the requested name.
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(17108, NameLookup.ResourceSet),
                eFieldComparison.Equal, Connector.GetUserName(Context.UserId)));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND,
                NameLookup.GetString(17088, NameLookup.ResourceSet), eFieldComparison.Equal,
                NameLookup.GetString(91126, NameLookup.ResourceSet)));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "Name", eFieldComparison.Equal, name));

            await designTable.SelectRows(filter, null);

            // No match: a new setting is created for this user and name, tagged with the same
            // resource value 91126 used in the filter.
            if (designTable.Rows.Count == 0)
            {
                await DesignSettings.CreateDesignSetting(Connector, Context.UserId, true, name,
                    NameLookup.GetString(91126, NameLookup.ResourceSet), SerializeLayout(true, false));

                saved = true;
            }
            else if (VelrinexMessageBox.Show(
                         string.Format(Properties.Resources.DesignOverwriteQuestion, name),
                         MessageBoxButton.YesNo,
                         MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
            {
                // Declined: the previous name comes back and saved stays false.
                SelectedDesignName = previousName;
            }
            else
            {
                // Edit, SetFieldValue and Update run in this order so that only the layout column
                // named by resource 9348 is replaced and then written back.
                await designTable.Edit();

                await designTable.SetFieldValue(NameLookup.GetString(9348, NameLookup.ResourceSet),
                    SerializeLayout(true, false));

                await designTable.Update();

                saved = true;
            }
        }
        catch (Exception e)
        {
            // Failures are logged and shown in a message box rather than rethrown, so callers only
            // ever see false.
            ErrorLogger.Log(this, e, NameLookup.GetString(192820, NameLookup.ResourceSet));

            VelrinexMessageBox.Show(
                string.Format(Properties.Resources.DesignSaveFailed, e.Message),
                MessageBoxButton.OK,
                MessageBoxImage.Information, null, true);
        }

        return saved;
    }

    #endregion

    /// <summary>
    /// When runWithLuaExecution is set and the control is not in a designer, the layout-changed
    /// hook runs before the XML is written and the layout-restored hook right after it.
    /// </summary>
    private string GetLayoutXml(bool runWithLuaExecution)
    {
        if (runWithLuaExecution && !DesignerProperties.GetIsInDesignMode(this))
        {
            ExecuteLayoutChangedLua();
        }

        var ms = new MemoryStream();
        var xw = XmlWriter.Create(ms);
        layoutControl.WriteToXML(xw);
        // Flush pushes the buffered XML into the stream; without it the reader below could get
        // partial output.
        xw.Flush();
        if (runWithLuaExecution && !DesignerProperties.GetIsInDesignMode(this))
        {
            ExecuteLayoutRestoredLua();
        }

        // The stream is rewound so the reader returns the whole document, decoded as UTF-8.
        ms.Seek(0, SeekOrigin.Begin);
        return new StreamReader(ms, Encoding.UTF8).ReadToEnd();
    }

        /// <summary>
        /// Sets the BBI image with the default brush.
        /// </summary>
        /// <param name="bbi">The BBI.</param>
        /// <param name="path">The path.</param>
        private void SetButtonBarItemImage(BarButtonItem bbi, string path)
        {
            // Delegates to the brush overload with a solid fill built from a fixed hex color
            // string.
            SetButtonBarItemImage(bbi, path, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#d9d9d9")));
        }

        /// <summary>
        /// Sets the BBI image.
        /// </summary>
        /// <param name="bbi">The BBI.</param>
        /// <param name="path">The path.</param>
        /// <param name="brush">The brush.</param>
        private void SetButtonBarItemImage(BarItem bbi, string path, Brush brush)
        {
            try
            {
                var drawingImg = new DrawingImage();
                var drawing = new GeometryDrawing
                {
                    Brush = brush,
                    Pen = new Pen(Brushes.Black, 0.5)
                };
                // Geometry.Parse reads WPF path markup; an invalid string throws and lands in the
                // catch, leaving the item's images as they were.
                var geometry = Geometry.Parse(path);
                drawing.Geometry = geometry;
                drawingImg.Drawing = drawing;

                // The same image goes into the glyph, large glyph and image slots, so whichever
                // one the bar item shows uses it.
                bbi.SetValue(BarItem.GlyphProperty, drawingImg);
                bbi.SetValue(BarItem.LargeGlyphProperty, drawingImg);
                bbi.SetValue(BarItem.ImageProperty, drawingImg);
            }
            catch (Exception ex)
            {
                // Errors go to the command exception handler and the status bar instead of
                // propagating.
                this.CommandBase_ExceptionOccured(ex, "Exception in SetButtonBarItemImage()");
                ShowStatusbarError(ex.Message);
            }
        }

        /// <summary>
        /// Only asks MainControlAccessModule to refresh this page; the same holds for RefreshAsync2
        /// below.
        /// </summary>
        private async Task SaveAsync2()
        {
            MainControlAccessModule.PageRefresh(this);
        }

        private async Task RefreshAsync2()
        {
            MainControlAccessModule.PageRefresh(this);

        }

            public bool GetNoTabStop()
            {
                // Returns IsTabStop of the first IFormDesignerControl found, or false when there
                // is none.
                return this.OfType<IFormDesignerControl>().Select((IFormDesignerControl element) => element.IsTabStop).FirstOrDefault();
            }

            public void SetNoTabStop(bool value)
            {
                // Every IFormDesignerControl found receives the same value.
                foreach (IFormDesignerControl element in this.OfType<IFormDesignerControl>())
                    element.IsTabStop = value;
            }

        /// <summary>
        /// Runs LoadDesignOfDetailGridByGuid.sql with the guid as objectGuid. An empty result, a
        /// null result from the conversion or any exception each yield a new SettingObjectModel, so
        /// this never returns null.
        /// </summary>
        public static async Task<SettingObjectModel> LoadDetailGridDesignSettingObjectModel( IServerConnector connector,  string guid)
        {
            try
            {
                var parameters =
                    new Dictionary<string, object>
                    {
                        ["objectGuid"] = guid
                    };


                var retVal =
                    await connector.ExecuteAsync("LoadDesignOfDetailGridByGuid.sql", parameters);
                if (retVal.RowCount <= 0) return new SettingObjectModel();


                // Only the first row's CustomDesign bytes are used, decoded as UTF-8 and handed to
                // uH4wekZsFTuAbJpKDJSD.anLZAN2gR with the SettingObjectModel type argument.
                var bytes = (byte[])retVal.Rows[0]["CustomDesign"];

                var myString = Encoding.UTF8.GetString(bytes);
                var settings = uH4wekZsFTuAbJpKDJSD.anLZAN2gR<SettingObjectModel>(myString);
                return settings ?? new SettingObjectModel();
            }
            catch (Exception e)
            {
                LogFactory.AA2LCF7tEd().Error(StaticSelfHolder38.anLZAN2gR(StaticSelfHolder38.ZFKZJ6Cx19u), e);
                return new SettingObjectModel();
            }
        }

        private DXTabItem GetSelectedTabItem(UIElement element)
        {
            // Only elements this control contains are checked; the first DXTabControl among the
            // children of the element's parent LayoutGroup decides the result, and null comes back
            // when none exists or its selected container is not a DXTabItem.
            if (ContainsElement(element))
            {
                foreach (var item in FindParent<LayoutGroup>(this, element).Children)
                {
                    DXTabControl tabControl = item as DXTabControl;
                    if (tabControl != null)
                        return tabControl.SelectedContainer as DXTabItem;
                }
            }
            return null;
        }

	/// <summary>
	/// For each LayoutGroup child of myControl, '&amp;name:0' tokens are rewritten: group boxes
	/// become '&amp;name,' and tab groups '&amp;name:1'; other views stay. Example: for a tab group
	/// G, 'x&amp;G:0' becomes 'x&amp;G:1'.
	/// </summary>
	private string BuildGroupSummary(string request)
	{
		foreach (LayoutGroup item in from a in myControl.Children.OfType<LayoutGroup>()
			select a)
		{
			switch (item.View)
			{
			case LayoutGroupView.GroupBox:
				request = request.Replace("&" + item.Name + ":0", "&" + item.Name + ",");
				break;
			case LayoutGroupView.Tabs:
				request = request.Replace("&" + item.Name + ":0", "&" + item.Name + ":1");
				break;
			}
		}
		return request;
	}

        private async Task HandleElementAttachedAsync(UIElement el) {
            if (el != null) {
                // The short delay returns control to the caller before BringIntoView runs; a null
                // element does nothing.
                await Task.Delay(1);
                el.BringIntoView();
            }
        }

        private async Task<cFieldNames> LoadFieldNames(cChildDatabaseObject databaseObject)
        {
            // A null object yields the empty field list built from Desktop; otherwise it is
            // replaced by what ColumnNamesForCDO returns.
            cFieldNames FieldNames = new cFieldNames(this.Desktop);
            if (databaseObject != null)
            {
                FieldNames = await FieldNames.ColumnNamesForCDO(databaseObject);
            }

            return FieldNames;
        }

        public bool GridsLoaded
        {
            get
            {
                if (DetailControls == null)
                {
                    return false;
                }
                var grids = DetailControls.Select(x => x as VelrinexGrid).ToList();
                // True only when every detail control is a VelrinexGrid. An empty list also yields
                // true, since zero equals zero.
                return grids.Where(z => z != null).Count() == grids.Count;
            }
        }

        public void ClearControls()
        {
            // The parent background is reset only when layoutControl exists; the own background,
            // dirty flag, record parent and controls list are reset every time.
            if (layoutControl != null)
            {
                ResetParentBackground();
            }

            ResetBackground();
            isDirty = false;
            RecordObject.ParentObject = null;
            controls.Clear();
        }

        private async Task FillData()
        {
            this.LogDebug(string.Empty, null, string.Empty);

            // Without an extension editor in the settings content, desktop settings and the detail
            // view selection are reloaded and the method stops here.
            if (CcGridSettingsContent.Content is not DesktopExtensionEditor editor)
            {
                await Desktop.RefreshSettingsAsync(true);
                await SelectionDetailView.ReloadAsync(true);
                return;
            }

            // The extension is saved and its selection reloaded before a view model of the same
            // type is loaded from the first key and passed to the desktop.
            await editor.DesktopExtension.SaveAsync();
            await SelectionDesktopExtensions.ReloadAsync(true);

            var desktop = Desktop;
            var desktopExtensionViewModel = new DesktopExtensionViewModel(editor.DesktopExtension.Type);
            desktopExtensionViewModel.Load(FindFirstKey(editor.DesktopExtension.Type));
            desktop.LoadSettingsModelAsync(desktopExtensionViewModel);
        }

        private async Task ValidateAsync()
        {
            await ValidateCoreAsync();
        }

        /// <summary>
        /// Removes cur from its layout parent and unregisters its name. Name and parent come from
        /// the first matching case: an IControl's inner control, a UserControl, an
        /// IDetailViewDetailControl as Control, or a Button; anything else keeps an empty name and
        /// no parent.
        /// </summary>
        private void ApplyItemSettings(UIElement cur)
        {
            string name = string.Empty;
            DependencyObject parent = null;

            IControl c = cur as IControl;
            if (c != null)
            {
                name = c.Control.Name;
                parent = c.Control.Parent;
            }
            else if (cur is UserControl uc)
            {
                name = uc.Name;
                parent = uc.Parent;
            }
            else if (cur is IDetailViewDetailControl)
            {
                var detailControl = cur as Control;

                if (detailControl != null)
                {
                    name = detailControl.Name;
                }

                var fe = cur as Control;

                if (fe != null)
                {
                    parent = fe.Parent;
                }
            }
            else if (cur is Button button)
            {
                name = button.Name;
                parent = button.Parent;
            }

            if (cur is LayoutGroup group)
            {
                // Children are walked from last to first, so removing one does not shift the
                // indexes still to visit.
                for (int rowIndex = group.Children.Count - 1; rowIndex >= 0; rowIndex--)
                {
                    UIElement existingElement = group.Children[rowIndex];

                    if (existingElement is FrameworkElement element)
                    {
                        ApplyItemSettings(element);
                    }
                }
            }

            // Inside a LayoutControl a non-empty name is always unregistered; inside a LayoutGroup
            // only while layoutControl can still find it.
            if (parent is LayoutControl lc)
            {
                if (name != string.Empty)
                {
                    UnregisterName(name);
                }

                lc.Children.Remove(cur);
                return;
            }

            if (parent is LayoutGroup lg)
            {
                if (name != string.Empty && layoutControl.FindName(name) != null)
                {
                    UnregisterName(name);
                }

                lg.Children.Remove(cur);
                return;
            }

            // With no recognised parent the element stays where it is and only its name is
            // unregistered.
            if (name != string.Empty)
            {
                UnregisterName(name);
            }
        }

        private async Task RunAsync()
        {
            await Task.Run(() =>
            {
                // On a worker thread each plugin row is handled in parallel: the DLL bytes are
                // decompressed and loaded, and the first type whose direct base type is
                // DetailViewLuaExtension is created with this control and added to LuaExtensions.
                // Assemblies without such a type are skipped.
                BackendHelper.BackendQuery("select * from Management.Plugins where Plugin like '%Client_ExtensionLuaExtension%'", 50).Tables[0]?.AsEnumerable().ForEachParallel(row =>
                 {
                     var assembly = Assembly.Load(((byte[])row["DLL"]).DecompressToArray());

                     var tmp = assembly.GetTypes().Where(t => t.BaseType == typeof(DetailViewLuaExtension)).ToList();

                     if (tmp.Count == 0)
                     {
                         return;
                     }

                     var obj = Activator.CreateInstance(tmp[0], this);

                     LuaExtensions.Add((DetailViewLuaExtension)obj);
                 });
            }
            );
        }

        private void ShowInfo()
        {
            // Passes the text from GetTextEntryAsText, with both flags false, to File.PrintFile
            // under the label 'Textdatei'.
            File.PrintFile("Textdatei", GetTextEntryAsText(false, false));
        }

	private void ApplyGroupVisibility()
	{
		// Names are added as groups are handled, and the Where filter runs lazily, so a later
		// group with an already handled name is skipped.
		List<string> excludedNames = new List<string>();
		foreach (LayoutGroup item in myControl.Children.OfType<LayoutGroup>().Where((LayoutGroup group) => group != null)
			.Where(delegate(LayoutGroup a)
			{
				foreach (string excludedName in excludedNames)
				{
					if (a.Name == excludedName)
					{
						return false;
					}
				}
				return true;
			}))
		{
			excludedNames.Add(item.Name);
			item.Visibility = (HasNestedItems(item) ? Visibility.Visible : Visibility.Collapsed);
		}
	}

	private bool HasNestedItems(LayoutGroup a)
	{
		// True when a nested group has content or any direct child is not a LayoutControlItem; a
		// group with no children returns false.
		if (a.Children.OfType<LayoutGroup>().Any(HasNestedItems))
		{
			return true;
		}
		if (a.Children.Cast<object>().Any((object a) => !(a is LayoutControlItem)))
		{
			return true;
		}
		return false;
	}

	public async Task<string> Show(string activeGuid)
	{
		// Both single-argument entry points forward with no current setting and
		// updateActiveControls false.
		return await Show(activeGuid, null, updateActiveControls: false);
	}

	public async Task<string> ShowAsync(string activeGuid)
	{
		return await Show(activeGuid, null, updateActiveControls: false);
	}

	public async Task<string> Show(string activeGuid, string currentSetting, bool updateActiveControls = false)
	{
		// Edits myControl first, then applies the loaded user settings for activeGuid, clears
		// lastRecordId and returns an empty string.
		await EditInternal(myControl);
		await ApplyUserSettings(activeGuid, LoadUserSettings(), myControl);
		lastRecordId = default(long?);
		return "";
	}

	private async Task EditInternal(System.Windows.Controls.Control myControl)
	{
		// Defaults removeEditFlag to true.
		await EditInternal(myControl, removeEditFlag: true);
	}

	private async Task EditInternal(System.Windows.Controls.Control myControl, bool removeEditFlag)
	{
		// Group visibility is recomputed before anything else.
		ApplyGroupVisibility();

        public async Task ShowDataAsync(bool bWithChildDatabaseObjects)
        {
            // LoadData is marshalled onto the UI thread from work queued through RunInBackground;
            // exceptions raised there are logged through LogError.
            RunInBackground((parameter) =>
            {
                try
                {
                    InvokeOnUiThread(() =>
                    {
                        LoadData<object>();
                    });
                }
                catch (Exception e)
                {
                    this.LogError(e);
                }
            }, null);
        }
	}
}
