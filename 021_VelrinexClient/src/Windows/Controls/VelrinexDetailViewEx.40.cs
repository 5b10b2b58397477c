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
    /// Saves the current layout as a design with the given name for the signed-in user; returns
    /// true only when a record was created or overwritten, and false on decline or error.
    /// </summary>
    private async Task<bool> SaveDesign(string name)
    {
        var saved = false;

        try
        {
            // Cleared before the lookup, so it stays null even when the user declines or the save
            // fails.
            CurrentExtensionModels = null;

            var previousName = SelectedDesignName;
            // The name is switched before saving so the serialized layout carries it; the decline
            // branch puts the previous name back.
            SelectedDesignName = name;

            var designTable = new ServerConnectorDataTable(Connector, "Kleinverteiler", (cFieldNames)null);

            // Matches designs by current user name, the fixed type value and the exact name; the
            // same type value is used when creating a new record.
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(17108, NameLookup.ResourceSet),
                eFieldComparison.Equal, Connector.GetUserName(Context.UserId)));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND,
                NameLookup.GetString(17088, NameLookup.ResourceSet), eFieldComparison.Equal,
                NameLookup.GetString(91126, NameLookup.ResourceSet)));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "Name", eFieldComparison.Equal, name));

            await designTable.SelectRows(filter, null);

            // No match means the name is new, so a record is created without asking.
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
                // Declining leaves the stored design untouched and restores the name shown before
                // the call.
                SelectedDesignName = previousName;
            }
            else
            {
                // Overwrites only the layout field of the matched row; other fields keep their
                // stored values.
                await designTable.Edit();

                await designTable.SetFieldValue(NameLookup.GetString(9348, NameLookup.ResourceSet),
                    SerializeLayout(true, false));

                await designTable.Update();

                saved = true;
            }
        }
        catch (Exception e)
        {
            // Exceptions are not rethrown; the user sees the message and the method returns false.
            ErrorLogger.Log(this, e, NameLookup.GetString(192820, NameLookup.ResourceSet));

            VelrinexMessageBox.Show(
                string.Format(Properties.Resources.DesignSaveFailed, e.Message),
                MessageBoxButton.OK,
                MessageBoxImage.Information, null, true);
        }

        return saved;
    }

    #endregion

    private string GetLayoutXml(bool runWithLuaExecution)
    {
        // Lua hooks never run in the designer, and only when the caller asks for them.
        if (runWithLuaExecution && !DesignerProperties.GetIsInDesignMode(this))
        {
            ExecuteLayoutChangedLua();
        }

        // The XML is captured between the changed and restored Lua hooks, so the written layout
        // reflects what the changed hook set up before the restored hook runs.
        var ms = new MemoryStream();
        var xw = XmlWriter.Create(ms);
        layoutControl.WriteToXML(xw);
        xw.Flush();
        if (runWithLuaExecution && !DesignerProperties.GetIsInDesignMode(this))
        {
            ExecuteLayoutRestoredLua();
        }

        // The writer has left the stream at its end; rewinding is needed or ReadToEnd returns
        // nothing.
        ms.Seek(0, SeekOrigin.Begin);
        return new StreamReader(ms, Encoding.UTF8).ReadToEnd();
    }

    private void RestoreLayout(string layout)
    {
        // The layout string is re-encoded as UTF-8 to match the encoding GetLayoutXml reads it
        // back with.
        using (var ms = new MemoryStream(new UTF8Encoding().GetBytes(layout)))
        {
            ms.Seek(0, SeekOrigin.Begin);
            using (var xr = XmlReader.Create(ms))
                layoutControl.ReadFromXML(xr);
        }
    }

        /// <summary>
        /// Sets the BBI image with the default brush.
        /// </summary>
        /// <param name="bbi">The BBI.</param>
        /// <param name="path">The path.</param>
        private void SetButtonBarItemImage(BarButtonItem bbi, string path)
        {
            // Light grey fill used when no brush is given.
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
            // Geometry.Parse throws on malformed path markup. The failure is reported and shown in
            // the status bar, and the button keeps its previous image.
            try
            {
                var drawingImg = new DrawingImage();
                // Thin black outline around the filled path, so the icon stays visible on light
                // backgrounds.
                var drawing = new GeometryDrawing
                {
                    Brush = brush,
                    Pen = new Pen(Brushes.Black, 0.5)
                };
                var geometry = Geometry.Parse(path);
                drawing.Geometry = geometry;
                drawingImg.Drawing = drawing;

                // The same image goes into all three properties, so small, large and plain image
                // slots show one icon.
                bbi.SetValue(BarItem.GlyphProperty, drawingImg);
                bbi.SetValue(BarItem.LargeGlyphProperty, drawingImg);
                bbi.SetValue(BarItem.ImageProperty, drawingImg);
            }
            catch (Exception ex)
            {
                this.CommandBase_ExceptionOccured(ex, "Exception in SetButtonBarItemImage()");
                ShowStatusbarError(ex.Message);
            }
        }
}
