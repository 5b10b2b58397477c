/*
 * Gives the spreadsheet's ribbon buttons their images and empties the spreadsheet's undo history
 * when its document changes. BindRibbonCommands pairs each bar item with a canvas element and
 * passes both to SetButtonBarItemImage, which renders the canvas twice, once as a small glyph and
 * once as a large one. The contentLoaded flag is the state shared between calls: the first
 * complete call does the rendering and sets it, so later calls skip the work. One case is a Loaded
 * event raised again when the control re-enters the visual tree. OnDocumentChanged is independent
 * of this and only clears the document's history.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.ControlsV2;
using ActiproSoftware.Windows.Themes;
using Microsoft.Win32;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System.Windows.Media.Effects;
using Velrinex.Client.Windows.Helpers;
using DevExpress.Office.History;
using DevExpress.Xpf.Core;
using static DevExpress.Xpf.Core.BarCheckItemHelperExtension;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid.Native;
using DevExpress.Xpf.Office.Services;
using DevExpress.Xpf.Office.UI;
using DevExpress.Xpf.Spreadsheet;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexSpreadsheet : UserControl, IPluginObject, IDesktopUserControlV2, IDisposable
    {
        /// <summary>
        /// Set once BindRibbonCommands has given the ribbon buttons their images.
        /// </summary>
        private bool contentLoaded;

        /// <summary>
        /// Eventhandler for the Loaded event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BindRibbonCommands(object sender, RoutedEventArgs e)
        {
            // The flag is set only after this whole block has run. If any render throws, it stays
            // false, and the next call starts again from the first button.
            if (!contentLoaded)
            {
                // Each call takes the bar item first and the canvas second. The canvas is only a
                // drawing source: what the button shows is whatever RenderControl returns for it
                // at the requested size.
                SetButtonBarItemImage(biInsertCellsCommandGroup, CanvasInsertCellsCommandGroup);
                SetButtonBarItemImage(biRemoveCellsCommandGroup, CanvasRemoveCellsCommandGroup);
                SetButtonBarItemImage(biFormatCommandGroup, CanvasFormatCommandGroup);
                SetButtonBarItemImage(biEditingAutoSumCommandGroup, CanvasEditingAutoSumCommandGroup);
                SetButtonBarItemImage(biEditingFillCommandGroup, CanvasEditingFillCommandGroup);
                SetButtonBarItemImage(biFormatClearCommandGroup, CanvasFormatClearCommandGroup);
                SetButtonBarItemImage(biPageSetupMarginsCommandGroup, CanvasPageSetupMarginsCommandGroup);
                SetButtonBarItemImage(biPageSetupOrientationCommandGroup, CanvasPageSetupOrientationCommandGroup);
                SetButtonBarItemImage(biPageSetupPaperKindCommandGroup, CanvasPageSetupPaperKindCommandGroup);
                SetButtonBarItemImage(biPageSetupPaperKindCommandGroup, CanvasPageSetupPaperKindCommandGroup);
                SetButtonBarItemImage(biPageSetupPaperKindCommandGroup, CanvasPageSetupPaperKindCommandGroup);
                SetButtonBarItemImage(biPageLayoutArrangeBringForwardCommandGroup, CanvasPageLayoutArrangeBringForwardCommandGroup);
                SetButtonBarItemImage(biPageLayoutArrangeSendBackwardCommandGroup, CanvasPageLayoutArrangeSendBackwardCommandGroup);

                // Single command buttons get their images the same way as the command groups
                // above.
                SetButtonBarItemImage(biEditPasteSpecial, CanvasEditPasteSpecial);
                SetButtonBarItemImage(biFormatIncreaseFontSize, CanvasFormatIncreaseFontSize);
                SetButtonBarItemImage(biFormatDecreaseFontSize, CanvasFormatIncreaseFontSize);

                SetButtonBarItemImage(biFormatAlignmentTop, CanvasFormatAlignmentTop);
                SetButtonBarItemImage(biFormatAlignmentMiddle, CanvasFormatAlignmentMiddle);
                SetButtonBarItemImage(biFormatAlignmentBottom, CanvasFormatAlignmentBottom);
                SetButtonBarItemImage(biFormatDecreaseIndent, CanvasFormatDecreaseIndent);
                SetButtonBarItemImage(biFormatIncreaseIndent, CanvasFormatIncreaseIndent);

                SetButtonBarItemImage(biFormatWrapText, CanvasFormatWrapText);

                SetButtonBarItemImage(biEditingMergeCellsCommandGroup, CanvasEditingMergeCellsCommandGroup);

                // The accounting group and the accounting item use separate canvases, so each can
                // show its own picture.
                SetButtonBarItemImage(biFormatNumberAccountingCommandGroup, CanvasFormatNumberAccountingCommandGroup);
                SetButtonBarItemImage(biFormatNumberPercent, CanvasFormatNumberPercent);
                SetButtonBarItemImage(biFormatNumberAccounting, CanvasFormatNumberAccounting);
                SetButtonBarItemImage(biFormatNumberIncreaseDecimal, CanvasFormatNumberIncreaseDecimal);
                SetButtonBarItemImage(biFormatNumberDecreaseDecimal, CanvasFormatNumberDecreaseDecimal);

                SetButtonBarItemImage(biConditionalFormattingCommandGroup, CanvasConditionalFormattingCommandGroup);

                SetButtonBarItemImage(biFormatFontColor, CanvasFormatFontColor);
                SetButtonBarItemImage(biFormatFillColor, CanvasFormatFillColor);

                SetButtonBarItemImage(biFormatBordersCommandGroup, CanvasFormatBordersCommandGroup);
            }

            contentLoaded = true;
        }

        /// <summary>
        /// Sets both image sizes on one bar item, so the item has a picture whether the ribbon
        /// shows it small or large.
        /// </summary>
        private void SetButtonBarItemImage(BarItem bbi, UIElement c)
        {
            // Renders the canvas at 40 by 40 and stores it through SetValue as the item's small
            // glyph, replacing any glyph set before.
            bbi.SetValue(BarEditItem.GlyphProperty, this.RenderControl(c, 40, 40));
            // Renders the same canvas again at 70 by 70 for the large glyph, which bar items use
            // when shown at large size.
            bbi.SetValue(BarEditItem.LargeGlyphProperty, this.RenderControl(c, 70, 70));
        }

        private void OnDocumentChanged(object sender, EventArgs e)
        {
            // Clearing the history drops every undo and redo step. After a document change, the
            // user cannot undo back into the previous content.
            spreadsheetControl1.Document.History.Clear();
        }
    }
}
