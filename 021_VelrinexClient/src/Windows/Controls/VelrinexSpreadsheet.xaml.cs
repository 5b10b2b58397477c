/*
 * Embeds a DevExpress WPF spreadsheet with a full ribbon as a plugin for VelrinexDesktop. The
 * desktop hands itself over through SetDesktopParent, which stores it, fetches a server connector
 * and records this control in a static field. HasRights tells which repository items the plugin
 * accepts, and Load fills the workbook from xlsx bytes. The only behaviour wired in code is the
 * Save button: every content change enables it, and a click marks the desktop dirty and disables
 * it again. The click handler is attached on Loaded under the initialized flag, and a click needs
 * SetDesktopParent to have run first.
 */
using Core = DevExpress.XtraSpreadsheet.Commands.Internal;
using Commands = DevExpress.XtraSpreadsheet.Commands;
using Bars = DevExpress.Xpf.Bars;
using Ribbon = DevExpress.Xpf.Ribbon;
using OfficeUI = DevExpress.Xpf.Office.UI;
using XpfSpreadsheet = DevExpress.Xpf.Spreadsheet;
using DevExpress.Spreadsheet;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Spreadsheet;
using DevExpress.Xpf.Spreadsheet.Commands;
using DevExpress.Xpf.Spreadsheet.UI;
using DevExpress.Xpf.Printing;
using System;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.ControlsV2;
using DevExpress.Office;
using System.IO;
using DevExpress.XtraSpreadsheet.Services;
using DevExpress.XtraSpreadsheet.Utils;
using System.ComponentModel.Design;
using Microsoft.Win32;
using DevExpress.XtraSpreadsheet.Import;
using DevExpress.XtraSpreadsheet;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// This is a example of how to use a DevExpress Xpf SpeadsheetControl as plugin for Velrinex.
    /// </summary>
    public partial class VelrinexSpreadsheet : UserControl, IPluginObject, IPluginObjectBase, IDesktopUserControlV2, IDisposable
    {
        /// <summary>
        /// Set by the Loaded handler right after it attaches the Save click handler, and cleared by
        /// Unloaded. While it is true, further Loaded events attach nothing. It starts false, so
        /// the first Loaded after construction always attaches.
        /// </summary>
        bool initialized = false;
        /// <summary>
        /// Host desktop given to SetDesktopParent. It stays null until that call, GetDesktopParent
        /// hands it back as is, and the Save click writes its IsDirty flag.
        /// </summary>
        VelrinexDesktop? desktop;
        /// <summary>
        /// Obtained from the desktop inside SetDesktopParent. The class reads nothing from it
        /// except its Events property, and reads that only at that moment.
        /// </summary>
        IServerConnector? serverConnector;
        /// <summary>
        /// Static, so one slot is shared by every VelrinexSpreadsheet. Each SetDesktopParent call,
        /// on any instance, overwrites it with that instance. Nothing in the class clears it, so
        /// the last attached control stays referenced after it is unloaded.
        /// </summary>
        static VelrinexSpreadsheet? instance;
        /// <summary>
        /// Read from serverConnector once in SetDesktopParent and not refreshed afterwards. It
        /// therefore holds whatever the connector's Events property returned when the desktop was
        /// attached.
        /// </summary>
        IEvents? events;
        bool isDefault = false;

        /// <summary>
        /// Named elements of the XAML layout, filled in by InitializeComponent. Apart from
        /// spreadsheetControl1 and biFileSave, no method in this class reads or changes any of
        /// them. Renaming one of those two means updating both the markup and the code here.
        /// </summary>
        internal Grid GridMain;
        /// <summary>
        /// Canvas elements, most named after ribbon commands or command groups, plus several with
        /// plain Icon names and Layer4Canvas. The methods in this class never touch any of them.
        /// </summary>
        internal Canvas CanvasInsertCellsCommandGroup;
        internal Canvas CanvasRemoveCellsCommandGroup;
        internal Canvas CanvasFormatCommandGroup;
        internal Canvas CanvasEditingAutoSumCommandGroup;
        internal Canvas CanvasEditingFillCommandGroup;
        internal Canvas CanvasFormatClearCommandGroup;
        internal Canvas CanvasPageSetupMarginsCommandGroup;
        internal Canvas CanvasPageSetupOrientationCommandGroup;
        internal Canvas CanvasPageSetupPaperKindCommandGroup;
        internal Canvas CanvasPageLayoutArrangeBringForwardCommandGroup;
        internal Canvas CanvasPageLayoutArrangeSendBackwardCommandGroup;
        internal Canvas Icon6;
        internal Canvas Icon7;
        internal Canvas Icon8;
        internal Canvas Icon9;
        internal Canvas CanvasEditPasteSpecial;
        internal Canvas Icon11;
        internal Canvas CanvasFormatIncreaseFontSize;
        internal Canvas CanvasFormatDecreaseFontSize;
        internal Canvas CanvasFormatAlignmentTop;
        internal Canvas CanvasFormatAlignmentMiddle;
        internal Canvas CanvasFormatAlignmentBottom;
        internal Canvas Icon20;
        internal Canvas CanvasFormatDecreaseIndent;
        internal Canvas CanvasFormatIncreaseIndent;
        internal Canvas CanvasFormatNumberPercent;
        internal Canvas CanvasFormatNumberAccounting;
        internal Canvas CanvasFormatNumberIncreaseDecimal;
        internal Canvas CanvasFormatNumberDecreaseDecimal;
        internal Canvas CanvasFormatNumberAccountingCommandGroup;
        internal Canvas CanvasEditingMergeCellsCommandGroup;
        internal Canvas CanvasFormatWrapText;
        internal Canvas CanvasConditionalFormattingCommandGroup;
        internal Canvas CanvasFormatFontColor;
        internal Canvas CanvasFormatFillColor;
        internal Canvas CanvasFormatBordersCommandGroup;
        internal Canvas Layer4Canvas;
        /// <summary>
        /// Bar manager followed by the ribbon command items. Of all the Bars, Ribbon and OfficeUI
        /// items declared below, biFileSave is the only one whose state or events this class uses.
        /// </summary>
        internal Bars.BarManager barManager1;
        /// <summary>
        /// Of the File page items, only biFileSave gets a handler in this class. biFileNew,
        /// biFileOpen, biFileSaveAs and the print, undo and redo items get no code here.
        /// </summary>
        internal Bars.BarButtonItem biFileNew;
        internal Bars.BarButtonItem biFileOpen;
        /// <summary>
        /// The one item with behaviour in this class. The constructor's ContentChanged handler
        /// enables it and OnSaveToRepositoryItemClick disables it. Its IsEnabled state therefore
        /// shows whether the workbook has changed since the last Save click.
        /// </summary>
        internal Bars.BarButtonItem biFileSave;
        internal Bars.BarButtonItem biFileSaveAs;
        internal Bars.BarButtonItem biFilePrint;
        internal Bars.BarButtonItem biFilePrintPreview;
        internal Bars.BarButtonItem biFileUndo;
        internal Bars.BarButtonItem biFileRedo;
        internal Bars.BarButtonItem biEditPaste;
        internal Bars.BarButtonItem biEditCut;
        internal Bars.BarButtonItem biEditCopy;
        internal Bars.BarButtonItem biEditPasteSpecial;
        /// <summary>
        /// Ribbon.BarButtonGroup fields such as biFont, biFontShape, biFontColor and biIndent are
        /// groups for the single items declared after them. Nothing in this class adds members to
        /// these groups or removes members from them.
        /// </summary>
        internal Ribbon.BarButtonGroup biFont;
        internal Bars.BarEditItem biFormatFontName;
        internal Bars.BarEditItem biFormatFontSize;
        internal Bars.BarButtonItem biFormatIncreaseFontSize;
        internal Bars.BarButtonItem biFormatDecreaseFontSize;
        internal Ribbon.BarButtonGroup biFontShape;
        /// <summary>
        /// Check items for bold, italic, underline and strikeout. As BarCheckItem instances they
        /// carry a checked state, which this class neither sets nor reads.
        /// </summary>
        internal Bars.BarCheckItem biFormatFontBold;
        internal Bars.BarCheckItem biFormatFontItalic;
        internal Bars.BarCheckItem biFormatFontUnderline;
        internal Bars.BarCheckItem biFormatFontStrikeout;
        internal Ribbon.BarButtonGroup biFontColor;
        /// <summary>
        /// Split buttons with a colour editor for font colour and fill colour. They come from the
        /// Office UI namespace rather than from Bars.
        /// </summary>
        internal OfficeUI.BarSplitButtonColorEditItem biFormatFontColor;
        internal OfficeUI.BarSplitButtonColorEditItem biFormatFillColor;
        internal Ribbon.BarButtonGroup biBordersGroup;
        internal Bars.BarSubItem biFormatBordersCommandGroup;
        internal Bars.BarButtonItem biFormatBottomBorder;
        internal Bars.BarButtonItem biFormatTopBorder;
        internal Bars.BarButtonItem biFormatLeftBorder;
        internal Bars.BarButtonItem biFormatRightBorder;
        internal Bars.BarButtonItem biFormatNoBorders;
        internal Bars.BarButtonItem biFormatAllBorders;
        internal Bars.BarButtonItem biFormatOutsideBorders;
        internal Bars.BarButtonItem biFormatThickBorder;
        internal Bars.BarButtonItem biFormatBottomDoubleBorder;
        internal Bars.BarButtonItem biFormatBottomThickBorder;
        internal Bars.BarButtonItem biFormatTopAndBottomBorder;
        internal Bars.BarButtonItem biFormatTopAndThickBottomBorder;
        internal Bars.BarButtonItem biFormatTopAndDoubleBottomBorder;
        internal Ribbon.BarButtonGroup biVerticalAlignment;
        internal Bars.BarCheckItem biFormatAlignmentTop;
        internal Bars.BarCheckItem biFormatAlignmentMiddle;
        internal Bars.BarCheckItem biFormatAlignmentBottom;
        internal Ribbon.BarButtonGroup biHorizontalAlignment;
        internal Bars.BarCheckItem biFormatAlignmentLeft;
        internal Bars.BarCheckItem biFormatAlignmentCenter;
        internal Bars.BarCheckItem biFormatAlignmentRight;
        internal Ribbon.BarButtonGroup biIndent;
        internal Bars.BarButtonItem biFormatDecreaseIndent;
        internal Bars.BarButtonItem biFormatIncreaseIndent;
        internal Bars.BarCheckItem biFormatWrapText;
        internal Bars.BarSubItem biEditingMergeCellsCommandGroup;
        internal Bars.BarCheckItem biEditingMergeAndCenterCells;
        internal Bars.BarButtonItem biEditingMergeCellsAcross;
        internal Bars.BarButtonItem biEditingMergeCells;
        internal Bars.BarButtonItem biEditingUnmergeCells;
        internal Ribbon.BarButtonGroup biFormatNumbers;
        /// <summary>
        /// Sub item holding the accounting number format buttons for the currencies named in the
        /// fields that follow. Like the other sub items, this class only declares it.
        /// </summary>
        internal Bars.BarSubItem biFormatNumberAccountingCommandGroup;
        internal Bars.BarButtonItem biFormatNumberAccountingUS;
        internal Bars.BarButtonItem biFormatNumberAccountingUK;
        internal Bars.BarButtonItem biFormatNumberAccountingEuro;
        internal Bars.BarButtonItem biFormatNumberAccountingPRC;
        internal Bars.BarButtonItem biFormatNumberAccountingSwiss;
        internal Bars.BarButtonItem biFormatNumberPercent;
        internal Bars.BarButtonItem biFormatNumberAccounting;
        internal Ribbon.BarButtonGroup biFormatNumberDecimals;
        internal Bars.BarButtonItem biFormatNumberIncreaseDecimal;
        internal Bars.BarButtonItem biFormatNumberDecreaseDecimal;
        internal Bars.BarSubItem biConditionalFormattingCommandGroup;
        internal Bars.BarSubItem biConditionalFormattingDataBarsCommandGroup;
        internal Bars.BarSubItem biConditionalFormattingDataBarsGradientFillCommandGroup;
        internal Bars.BarButtonItem biConditionalFormattingDataBarGradientBlue;
        internal Bars.BarButtonItem biConditionalFormattingDataBarGradientGreen;
        internal Bars.BarButtonItem biConditionalFormattingDataBarGradientRed;
        internal Bars.BarButtonItem biConditionalFormattingDataBarGradientOrange;
        internal Bars.BarButtonItem biConditionalFormattingDataBarGradientLightBlue;
        internal Bars.BarButtonItem biConditionalFormattingDataBarGradientPurple;
        internal Bars.BarSubItem biConditionalFormattingDataBarsSolidFillCommandGroup;
        internal Bars.BarButtonItem biConditionalFormattingDataBarSolidBlue;
        internal Bars.BarButtonItem biConditionalFormattingDataBarSolidGreen;
        internal Bars.BarButtonItem biConditionalFormattingDataBarSolidRed;
        internal Bars.BarButtonItem biConditionalFormattingDataBarSolidOrange;
        internal Bars.BarButtonItem biConditionalFormattingDataBarSolidLightBlue;
        internal Bars.BarButtonItem biConditionalFormattingDataBarSolidPurple;
        internal Bars.BarSubItem biConditionalFormattingColorScalesCommandGroup;
        internal Bars.BarButtonItem biConditionalFormattingColorScaleGreenYellowRed;
        internal Bars.BarButtonItem biConditionalFormattingColorScaleRedYellowGreen;
        internal Bars.BarButtonItem biConditionalFormattingColorScaleGreenWhiteRed;
        internal Bars.BarButtonItem biConditionalFormattingColorScaleRedWhiteGreen;
        internal Bars.BarButtonItem biConditionalFormattingColorScaleBlueWhiteRed;
        internal Bars.BarButtonItem biConditionalFormattingColorScaleRedWhiteBlue;
        internal Bars.BarButtonItem biConditionalFormattingColorScaleWhiteRed;
        internal Bars.BarButtonItem biConditionalFormattingColorScaleRedWhite;
        internal Bars.BarButtonItem biConditionalFormattingColorScaleGreenWhite;
        internal Bars.BarButtonItem biConditionalFormattingColorScaleWhiteGreen;
        internal Bars.BarButtonItem biConditionalFormattingColorScaleGreenYellow;
        internal Bars.BarButtonItem biConditionalFormattingColorScaleYellowGreen;
        internal Bars.BarSubItem biConditionalFormattingIconSetsCommandGroup;
        internal Bars.BarSubItem biConditionalFormattingIconSetsDirectionalCommandGroup;
        internal Bars.BarButtonItem biConditionalFormattingIconSetArrows3Colored;
        internal Bars.BarButtonItem biConditionalFormattingIconSetArrows3Grayed;
        internal Bars.BarButtonItem biConditionalFormattingIconSetArrows4Colored;
        internal Bars.BarButtonItem biConditionalFormattingIconSetArrows4Grayed;
        internal Bars.BarButtonItem biConditionalFormattingIconSetArrows5Colored;
        internal Bars.BarButtonItem biConditionalFormattingIconSetArrows5Grayed;
        internal Bars.BarButtonItem biConditionalFormattingIconSetTriangles3;
        internal Bars.BarSubItem biConditionalFormattingIconSetsShapesCommandGroup;
        internal Bars.BarButtonItem biConditionalFormattingIconSetTrafficLights3;
        internal Bars.BarButtonItem biConditionalFormattingIconSetTrafficLights3Rimmed;
        internal Bars.BarButtonItem biConditionalFormattingIconSetTrafficLights4;
        internal Bars.BarButtonItem biConditionalFormattingIconSetSigns3;
        internal Bars.BarButtonItem biConditionalFormattingIconSetRedToBlack;
        internal Bars.BarSubItem biConditionalFormattingIconSetsIndicatorsCommandGroup;
        internal Bars.BarButtonItem biConditionalFormattingIconSetSymbols3Circled;
        internal Bars.BarButtonItem biConditionalFormattingIconSetSymbols3;
        internal Bars.BarButtonItem biConditionalFormattingIconSetFlags3;
        internal Bars.BarSubItem biConditionalFormattingIconSetsRatingsCommandGroup;
        internal Bars.BarButtonItem biConditionalFormattingIconSetStars3;
        internal Bars.BarButtonItem biConditionalFormattingIconSetRatings4;
        internal Bars.BarButtonItem biConditionalFormattingIconSetRatings5;
        internal Bars.BarButtonItem biConditionalFormattingIconSetQuarters5;
        internal Bars.BarButtonItem biConditionalFormattingIconSetBoxes5;
        internal Bars.BarSubItem biConditionalFormattingRemoveCommandGroup;
        internal Bars.BarButtonItem biConditionalFormattingRemoveFromSheet;
        internal Bars.BarButtonItem biConditionalFormattingRemove;
        internal Bars.BarSubItem biInsertCellsCommandGroup;
        internal Bars.BarButtonItem biInsertSheetRows;
        internal Bars.BarButtonItem biInsertSheetColumns;
        internal Bars.BarButtonItem biInsertSheet;
        internal Bars.BarSubItem biRemoveCellsCommandGroup;
        internal Bars.BarButtonItem biRemoveSheetRows;
        internal Bars.BarButtonItem biRemoveSheetColumns;
        internal Bars.BarButtonItem biRemoveSheet;
        internal Bars.BarSubItem biFormatCommandGroup;
        internal Bars.BarButtonItem biFormatAutoFitRowHeight;
        internal Bars.BarButtonItem biFormatAutoFitColumnWidth;
        internal Bars.BarSubItem biFormatHideAndUnhideCommandGroup;
        internal Bars.BarButtonItem biFormatHideRows;
        internal Bars.BarButtonItem biFormatHideColumns;
        internal Bars.BarButtonItem biFormatHideSheet;
        internal Bars.BarButtonItem biFormatUnhideRows;
        internal Bars.BarButtonItem biFormatUnhideColumns;
        internal Bars.BarButtonItem biFormatUnhideSheet;
        internal Bars.BarButtonItem biRenameSheet;
        internal Bars.BarSubItem biEditingAutoSumCommandGroup;
        internal Bars.BarButtonItem biFunctionsInsertSum;
        internal Bars.BarButtonItem biFunctionsInsertAverage;
        internal Bars.BarButtonItem biFunctionsInsertCountNumbers;
        internal Bars.BarButtonItem biFunctionsInsertMax;
        internal Bars.BarButtonItem biFunctionsInsertMin;
        internal Bars.BarSubItem biEditingFillCommandGroup;
        internal Bars.BarButtonItem biEditingFillDown;
        internal Bars.BarButtonItem biEditingFillRight;
        internal Bars.BarButtonItem biEditingFillUp;
        internal Bars.BarButtonItem biEditingFillLeft;
        internal Bars.BarSubItem biFormatClearCommandGroup;
        internal Bars.BarButtonItem biFormatClearAll;
        internal Bars.BarButtonItem biFormatClearFormats;
        internal Bars.BarButtonItem biFormatClearContents;
        internal Bars.BarButtonItem biFormatClearComments;
        internal Bars.BarButtonItem biFormatClearHyperlinks;
        internal Bars.BarButtonItem biFormatRemoveHyperlinks;
        internal Bars.BarButtonItem biInsertPicture;
        /// <summary>
        /// Chart insertion split buttons. Each one is followed by GalleryItemGroup fields (grp
        /// prefix) and GalleryItem fields, one per chart variant. The names pair 2D and 3D groups
        /// within each chart family.
        /// </summary>
        internal Bars.BarSplitButtonItem biInsertChartColumnCommandGroup;
        internal Bars.GalleryItemGroup grpInsertChartColumn2DCommandGroup;
        internal Bars.GalleryItem biInsertChartColumnClustered2D;
        internal Bars.GalleryItem biInsertChartColumnStacked2D;
        internal Bars.GalleryItem biInsertChartColumnPercentStacked2D;
        internal Bars.GalleryItemGroup grpInsertChartColumn3DCommandGroup;
        internal Bars.GalleryItem biInsertChartColumnClustered3D;
        internal Bars.GalleryItem biInsertChartColumnStacked3D;
        internal Bars.GalleryItem biInsertChartColumnPercentStacked3D;
        internal Bars.GalleryItem biInsertChartColumn3D;
        internal Bars.GalleryItemGroup grpInsertChartCylinderCommandGroup;
        internal Bars.GalleryItem biInsertChartCylinderClustered;
        internal Bars.GalleryItem biInsertChartCylinderStacked;
        internal Bars.GalleryItem biInsertChartCylinderPercentStacked;
        internal Bars.GalleryItem biInsertChartCylinder;
        internal Bars.GalleryItemGroup grpInsertChartConeCommandGroup;
        internal Bars.GalleryItem biInsertChartConeClustered;
        internal Bars.GalleryItem biInsertChartConeStacked;
        internal Bars.GalleryItem biInsertChartConePercentStacked;
        internal Bars.GalleryItem biInsertChartCone;
        internal Bars.GalleryItemGroup grpInsertChartPyramidCommandGroup;
        internal Bars.GalleryItem biInsertChartPyramidClustered;
        internal Bars.GalleryItem biInsertChartPyramidStacked;
        internal Bars.GalleryItem biInsertChartPyramidPercentStacked;
        internal Bars.GalleryItem biInsertChartPyramid;
        internal Bars.BarSplitButtonItem biInsertChartLineCommandGroup;
        internal Bars.GalleryItemGroup grpInsertChartLine2DCommandGroup;
        internal Bars.GalleryItem biInsertChartLine;
        internal Bars.GalleryItem biInsertChartStackedLine;
        internal Bars.GalleryItem biInsertChartPercentStackedLine;
        internal Bars.GalleryItem biInsertChartLineWithMarkers;
        internal Bars.GalleryItem biInsertChartStackedLineWithMarkers;
        internal Bars.GalleryItem biInsertChartPercentStackedLineWithMarkers;
        internal Bars.GalleryItemGroup grpInsertChartLine3DCommandGroup;
        internal Bars.GalleryItem biInsertChartLine3D;
        internal Bars.BarSplitButtonItem biInsertChartPieCommandGroup;
        internal Bars.GalleryItemGroup grpInsertChartPie2DCommandGroup;
        internal Bars.GalleryItem biInsertChartPie2D;
        internal Bars.GalleryItem biInsertChartPieExploded2D;
        internal Bars.GalleryItemGroup grpInsertChartPie3DCommandGroup;
        internal Bars.GalleryItem biInsertChartPie3D;
        internal Bars.GalleryItem biInsertChartPieExploded3D;
        internal Bars.GalleryItemGroup grpInsertChartDoughnut2DCommandGroup;
        internal Bars.GalleryItem biInsertChartDoughnut2D;
        internal Bars.GalleryItem biInsertChartPieExploded2D1;
        internal Bars.BarSplitButtonItem biInsertChartBarCommandGroup;
        internal Bars.GalleryItemGroup grpInsertChartBar2DCommandGroup;
        internal Bars.GalleryItem biInsertChartBarClustered2D;
        internal Bars.GalleryItem biInsertChartBarStacked2D;
        internal Bars.GalleryItem biInsertChartBarPercentStacked2D;
        internal Bars.GalleryItemGroup grpInsertChartBar3DCommandGroup;
        internal Bars.GalleryItem biInsertChartBarClustered3D;
        internal Bars.GalleryItem biInsertChartBarStacked3D;
        internal Bars.GalleryItem biInsertChartBarPercentStacked3D;
        internal Bars.GalleryItemGroup grpInsertChartHorizontalCylinderCommandGroup;
        internal Bars.GalleryItem biInsertChartHorizontalCylinderClustered;
        internal Bars.GalleryItem biInsertChartHorizontalCylinderStacked;
        internal Bars.GalleryItem biInsertChartHorizontalCylinderPercentStacked;
        internal Bars.GalleryItemGroup grpInsertChartHorizontalConeCommandGroup;
        internal Bars.GalleryItem biInsertChartHorizontalConeClustered;
        internal Bars.GalleryItem biInsertChartHorizontalConeStacked;
        internal Bars.GalleryItem biInsertChartHorizontalConePercentStacked;
        internal Bars.GalleryItemGroup grpInsertChartHorizontalPyramidCommandGroup;
        internal Bars.GalleryItem biInsertChartHorizontalPyramidClustered;
        internal Bars.GalleryItem biInsertChartHorizontalPyramidStacked;
        internal Bars.GalleryItem biInsertChartHorizontalPyramidPercentStacked;
        internal Bars.BarSplitButtonItem biInsertChartAreaCommandGroup;
        internal Bars.GalleryItemGroup grpInsertChartArea2DCommandGroup;
        internal Bars.GalleryItem biInsertChartArea;
        internal Bars.GalleryItem biInsertChartStackedArea;
        internal Bars.GalleryItem biInsertChartPercentStackedArea;
        internal Bars.GalleryItemGroup grpInsertChartArea3DCommandGroup;
        internal Bars.GalleryItem biInsertChartArea3D;
        internal Bars.GalleryItem biInsertChartStackedArea3D;
        internal Bars.GalleryItem biInsertChartPercentStackedArea3D;
        internal Bars.BarSplitButtonItem biInsertChartScatterCommandGroup;
        internal Bars.GalleryItemGroup grpInsertChartScatterCommandGroup;
        internal Bars.GalleryItem biInsertChartScatterMarkers;
        internal Bars.GalleryItem biInsertChartScatterSmoothLinesAndMarkers;
        internal Bars.GalleryItem biInsertChartScatterSmoothLines;
        internal Bars.GalleryItem biInsertChartScatterLinesAndMarkers;
        internal Bars.GalleryItem biInsertChartScatterLines;
        internal Bars.GalleryItemGroup grpInsertChartBubbleCommandGroup;
        internal Bars.GalleryItem biInsertChartBubble;
        internal Bars.GalleryItem biInsertChartBubble3D;
        internal Bars.BarSplitButtonItem biInsertChartOtherCommandGroup;
        internal Bars.GalleryItemGroup grpInsertChartStockCommandGroup;
        internal Bars.GalleryItem biInsertChartStockHighLowClose;
        internal Bars.GalleryItem biInsertChartStockOpenHighLowClose;
        internal Bars.GalleryItemGroup grpInsertChartRadarCommandGroup;
        internal Bars.GalleryItem biInsertChartRadar;
        internal Bars.GalleryItem biInsertChartRadarWithMarkers;
        internal Bars.GalleryItem biInsertChartRadarFilled;
        internal Bars.BarButtonItem biInsertHyperlink;
        internal Bars.BarSubItem biPageSetupMarginsCommandGroup;
        internal Bars.BarCheckItem biPageSetupMarginsNormal;
        internal Bars.BarCheckItem biPageSetupMarginsWide;
        internal Bars.BarCheckItem biPageSetupMarginsNarrow;
        internal Bars.BarSubItem biPageSetupOrientationCommandGroup;
        internal Bars.BarCheckItem biPageSetupOrientationPortrait;
        internal Bars.BarCheckItem biPageSetupOrientationLandscape;
        internal Bars.BarSubItem biPageSetupPaperKindCommandGroup;
        /// <summary>
        /// PaperKindBarListItem and the Insert...FunctionsBarSubItem fields below use
        /// spreadsheet-specific item types instead of plain Bars types. This class neither fills
        /// nor reads any of them.
        /// </summary>
        internal PaperKindBarListItem biPageLayoutSizeList;
        internal Bars.BarSubItem biPageLayoutArrangeBringForwardCommandGroup;
        internal Bars.BarButtonItem biArrangeBringForward;
        internal Bars.BarButtonItem biArrangeBringToFront;
        internal Bars.BarSubItem biPageLayoutArrangeSendBackwardCommandGroup;
        internal Bars.BarButtonItem biArrangeSendBackward;
        internal Bars.BarButtonItem biArrangeSendToBack;
        internal Bars.BarSubItem biFunctionsAutoSumCommandGroup;
        internal InsertFinancialFunctionsBarSubItem biFunctionsFinancialCommandGroup;
        internal InsertLogicalFunctionsBarSubItem biFunctionsLogicalCommandGroup;
        internal InsertTextFunctionsBarSubItem biFunctionsTextCommandGroup;
        internal InsertDateAndTimeFunctionsBarSubItem biFunctionsDateAndTimeCommandGroup;
        internal InsertLookupAndReferenceFunctionsBarSubItem biFunctionsLookupAndReferenceCommandGroup;
        internal InsertMathAndTrigonometryFunctionsBarSubItem biFunctionsMathAndTrigonometryCommandGroup;
        internal InsertStatisticalFunctionsBarSubItem biFunctionsStatisticalCommandGroup;
        internal InsertEngineeringFunctionsBarSubItem biFunctionsEngineeringCommandGroup;
        internal InsertCubeFunctionsBarSubItem biFunctionsCubeCommandGroup;
        internal InsertInformationFunctionsBarSubItem biFunctionsInformationCommandGroup;
        internal InsertCompatibilityFunctionsBarSubItem biFunctionsCompatibilityCommandGroup;
        internal Bars.BarCheckItem biViewShowFormulas;
        internal Bars.BarButtonItem biDataSortAscending;
        internal Bars.BarButtonItem biDataSortDescending;
        /// <summary>
        /// biViewShowGridlines and biViewShowHeadings are declared as BarStaticItem, while
        /// biViewShowFormulas above is a BarCheckItem. No code here reads the state of any of the
        /// three.
        /// </summary>
        internal Bars.BarStaticItem biViewShowGridlines;
        internal Bars.BarStaticItem biViewShowHeadings;
        internal Bars.BarButtonItem biViewZoomOut;
        internal Bars.BarButtonItem biViewZoomIn;
        internal Bars.BarButtonItem biViewZoom100Percent;
        internal Bars.BarSubItem biViewFreezePanesCommandGroup;
        internal Bars.BarButtonItem biViewFreezePanes;
        internal Bars.BarButtonItem biViewUnfreezePanes;
        internal Bars.BarButtonItem biViewFreezeTopRow;
        internal Bars.BarButtonItem biViewFreezeFirstColumn;
        internal Bars.BarButtonItem biChartSwitchRowColumn;
        internal Ribbon.RibbonGalleryBarItem biGalleryChartLayout;
        internal Bars.BarSplitButtonItem biChartTitleCommandGroup;
        internal Bars.GalleryItemGroup grpChartTitleCommandGroup;
        internal Bars.GalleryItem biChartTitleNone;
        internal Bars.GalleryItem biChartTitleCenteredOverlay;
        internal Bars.GalleryItem biChartTitleAbove;
        internal Bars.BarSubItem biChartAxisTitlesCommandGroup;
        internal Bars.BarSplitButtonItem biChartPrimaryHorizontalAxisTitleCommandGroup;
        internal Bars.GalleryItemGroup grpChartPrimaryHorizontalAxisTitleCommandGroup;
        internal Bars.GalleryItem biChartPrimaryHorizontalAxisTitleNone;
        internal Bars.GalleryItem biChartPrimaryHorizontalAxisTitleBelow;
        internal Bars.BarSplitButtonItem biChartPrimaryVerticalAxisTitleCommandGroup;
        internal Bars.GalleryItemGroup grpChartPrimaryVerticalAxisTitleCommandGroup;
        internal Bars.GalleryItem biChartPrimaryVerticalAxisTitleNone;
        internal Bars.GalleryItem biChartPrimaryVerticalAxisTitleRotated;
        internal Bars.GalleryItem biChartPrimaryVerticalAxisTitleVertical;
        internal Bars.GalleryItem biChartPrimaryVerticalAxisTitleHorizontal;
        internal Bars.BarSplitButtonItem biChartLegendCommandGroup;
        internal Bars.GalleryItemGroup grpChartLegendCommandGroup;
        internal Bars.GalleryItem biChartLegendNone;
        internal Bars.GalleryItem biChartLegendAtRight;
        internal Bars.GalleryItem biChartLegendAtTop;
        internal Bars.GalleryItem biChartLegendAtLeft;
        internal Bars.GalleryItem biChartLegendAtBottom;
        internal Bars.GalleryItem biChartLegendOverlayAtRight;
        internal Bars.GalleryItem biChartLegendOverlayAtLeft;
        internal Bars.BarSplitButtonItem biChartDataLabelsCommandGroup;
        internal Bars.GalleryItemGroup grpChartDataLabelsCommandGroup;
        internal Bars.GalleryItem biChartDataLabelsNone;
        internal Bars.GalleryItem biChartDataLabelsDefault;
        internal Bars.GalleryItem biChartDataLabelsCenter;
        internal Bars.GalleryItem biChartDataLabelsInsideEnd;
        internal Bars.GalleryItem biChartDataLabelsInsideBase;
        internal Bars.GalleryItem biChartDataLabelsOutsideEnd;
        internal Bars.GalleryItem biChartDataLabelsBestFit;
        internal Bars.GalleryItem biChartDataLabelsLeft;
        internal Bars.GalleryItem biChartDataLabelsRight;
        internal Bars.GalleryItem biChartDataLabelsAbove;
        internal Bars.GalleryItem biChartDataLabelsBelow;
        internal Bars.BarSubItem biChartAxesCommandGroup;
        internal Bars.BarSplitButtonItem biChartPrimaryHorizontalAxisCommandGroup;
        internal Bars.GalleryItemGroup grpChartPrimaryHorizontalAxisCommandGroup;
        internal Bars.GalleryItem biChartHidePrimaryHorizontalAxis;
        internal Bars.GalleryItem biChartPrimaryHorizontalAxisLeftToRight;
        internal Bars.GalleryItem biChartPrimaryHorizontalAxisRightToLeft;
        internal Bars.GalleryItem biChartPrimaryHorizontalAxisHideLabels;
        internal Bars.GalleryItem biChartPrimaryHorizontalAxisDefault;
        internal Bars.GalleryItem biChartPrimaryHorizontalAxisScaleLogarithm;
        internal Bars.GalleryItem biChartPrimaryHorizontalAxisScaleThousands;
        internal Bars.GalleryItem biChartPrimaryHorizontalAxisScaleMillions;
        internal Bars.GalleryItem biChartPrimaryHorizontalAxisScaleBillions;
        internal Bars.BarSplitButtonItem biChartPrimaryVerticalAxisCommandGroup;
        internal Bars.GalleryItemGroup grpChartPrimaryVerticalAxisCommandGroup;
        internal Bars.GalleryItem biChartHidePrimaryVerticalAxis;
        internal Bars.GalleryItem biChartPrimaryVerticalAxisLeftToRight;
        internal Bars.GalleryItem biChartPrimaryVerticalAxisRightToLeft;
        internal Bars.GalleryItem biChartPrimaryVerticalAxisHideLabels;
        internal Bars.GalleryItem biChartPrimaryVerticalAxisDefault;
        internal Bars.GalleryItem biChartPrimaryVerticalAxisScaleLogarithm;
        internal Bars.GalleryItem biChartPrimaryVerticalAxisScaleThousands;
        internal Bars.GalleryItem biChartPrimaryVerticalAxisScaleMillions;
        internal Bars.GalleryItem biChartPrimaryVerticalAxisScaleBillions;
        internal Bars.BarSubItem biChartGridlinesCommandGroup;
        internal Bars.BarSplitButtonItem biChartPrimaryHorizontalGridlinesCommandGroup;
        internal Bars.GalleryItemGroup grpChartPrimaryHorizontalGridlinesCommandGroup;
        internal Bars.GalleryItem biChartPrimaryHorizontalGridlinesNone;
        internal Bars.GalleryItem biChartPrimaryHorizontalGridlinesMajor;
        internal Bars.GalleryItem biChartPrimaryHorizontalGridlinesMinor;
        internal Bars.GalleryItem biChartPrimaryHorizontalGridlinesMajorAndMinor;
        internal Bars.BarSplitButtonItem biChartPrimaryVerticalGridlinesCommandGroup;
        internal Bars.GalleryItemGroup grpChartPrimaryVerticalGridlinesCommandGroup;
        internal Bars.GalleryItem biChartPrimaryVerticalGridlinesNone;
        internal Bars.GalleryItem biChartPrimaryVerticalGridlinesMajor;
        internal Bars.GalleryItem biChartPrimaryVerticalGridlinesMinor;
        internal Bars.GalleryItem biChartPrimaryVerticalGridlinesMajorAndMinor;
        internal Bars.BarSplitButtonItem biChartLinesCommandGroup;
        internal Bars.GalleryItemGroup grpChartLinesCommandGroup;
        internal Bars.GalleryItem biChartLinesNone;
        internal Bars.GalleryItem biChartShowDropLines;
        internal Bars.GalleryItem biChartShowHighLowLines;
        internal Bars.GalleryItem biChartShowDropLinesAndHighLowLines;
        internal Bars.GalleryItem biChartShowSeriesLines;
        internal Bars.BarSplitButtonItem biChartUpDownBarsCommandGroup;
        internal Bars.GalleryItemGroup grpChartUpDownBarsCommandGroup;
        internal Bars.GalleryItem biChartHideUpDownBars;
        internal Bars.GalleryItem biChartShowUpDownBars;
        internal Bars.BarSplitButtonItem biChartErrorBarsCommandGroup;
        internal Bars.GalleryItemGroup grpChartErrorBarsCommandGroup;
        internal Bars.GalleryItem biChartErrorBarsNone;
        internal Bars.GalleryItem biChartErrorBarsPercentage;
        internal Bars.GalleryItem biChartErrorBarsStandardError;
        internal Bars.GalleryItem biChartErrorBarsStandardDeviation;
        /// <summary>
        /// Six arrange sub items for the chart, picture and drawing tools pages. They are separate
        /// fields from biPageLayoutArrangeBringForwardCommandGroup and
        /// biPageLayoutArrangeSendBackwardCommandGroup even though their names match.
        /// </summary>
        internal Bars.BarSubItem biChartToolsFormatArrangeBringForwardCommandGroup;
        internal Bars.BarSubItem biChartToolsFormatArrangeSendBackwardCommandGroup;
        internal Bars.BarSubItem biPictureToolsFormatArrangeBringForwardCommandGroup;
        internal Bars.BarSubItem biPictureToolsFormatArrangeSendBackwardCommandGroup;
        internal Bars.BarSubItem biDrawingToolsFormatArrangeBringForwardCommandGroup;
        internal Bars.BarSubItem biDrawingToolsFormatArrangeSendBackwardCommandGroup;
        /// <summary>
        /// Ribbon control, followed by RibbonPage fields (page prefix) and RibbonPageGroup fields
        /// (grp prefix). None of them is shown, hidden, selected or reordered by the code here.
        /// </summary>
        internal Ribbon.RibbonControl ribbonControl1;
        internal Ribbon.RibbonPage pageFile;
        internal Ribbon.RibbonPageGroup grpFileCommon;
        internal Ribbon.RibbonPage pageHome;
        internal Ribbon.RibbonPageGroup grpHomeClipboard;
        internal Ribbon.RibbonPageGroup grpHomeFont;
        internal Ribbon.RibbonPageGroup grpHomeAlignment;
        internal Ribbon.RibbonPageGroup grpHomeNumber;
        internal Ribbon.RibbonPageGroup grpHomeStyles;
        internal Ribbon.RibbonPageGroup grpHomeCells;
        internal Ribbon.RibbonPageGroup grpHomeEditing;
        internal Ribbon.RibbonPage pageInsert;
        internal Ribbon.RibbonPageGroup grpInsertIllustrations;
        internal Ribbon.RibbonPageGroup grpInsertCharts;
        internal Ribbon.RibbonPageGroup grpInsertLinks;
        internal Ribbon.RibbonPage pagePageLayout;
        internal Ribbon.RibbonPageGroup grpPageLayoutPageSetup;
        internal Ribbon.RibbonPageGroup grpPageLayoutArrange;
        internal Ribbon.RibbonPage pageFormulas;
        internal Ribbon.RibbonPageGroup grpFormulasFunctionLibrary;
        internal Ribbon.RibbonPageGroup grpFormulasFormulaAuditing;
        internal Ribbon.RibbonPage pageData;
        internal Ribbon.RibbonPageGroup grpDataSortFilter;
        internal Ribbon.RibbonPage pageView;
        internal Ribbon.RibbonPageGroup grpViewShow;
        internal Ribbon.RibbonPageGroup grpViewZoom;
        internal Ribbon.RibbonPageGroup grpViewWindow;
        /// <summary>
        /// RibbonPageCategory fields for chart, picture and drawing tools, each followed by its
        /// pages and groups. Like the other ribbon fields, this class does not switch them on or
        /// off.
        /// </summary>
        internal Ribbon.RibbonPageCategory catChartTools;
        internal Ribbon.RibbonPage pageChartToolsDesign;
        internal Ribbon.RibbonPageGroup grpChartToolsDesignData;
        internal Ribbon.RibbonPageGroup grpChartToolsDesignChartLayouts;
        internal Ribbon.RibbonPage pageChartToolsLayout;
        internal Ribbon.RibbonPageGroup grpChartToolsLayoutLabels;
        internal Ribbon.RibbonPageGroup grpChartToolsLayoutAxes;
        internal Ribbon.RibbonPageGroup grpChartToolsLayoutAnalysis;
        internal Ribbon.RibbonPage pageChartToolsFormat;
        internal Ribbon.RibbonPageGroup grpChartToolsFormatArrange;
        internal Ribbon.RibbonPageCategory catPictureTools;
        internal Ribbon.RibbonPage pagePictureToolsFormat;
        internal Ribbon.RibbonPageGroup grpPictureToolsFormatArrange;
        internal Ribbon.RibbonPageCategory catDrawingTools;
        internal Ribbon.RibbonPage pageDrawingToolsFormat;
        internal Ribbon.RibbonPageGroup grpDrawingToolsFormatArrange;
        /// <summary>
        /// Formula bar control, declared next to the spreadsheet but not referenced by any method
        /// in this class.
        /// </summary>
        internal XpfSpreadsheet.SpreadsheetFormulaBarControl formulaBar;
        /// <summary>
        /// The workbook control. Load replaces its Document content, and its ContentChanged event
        /// re-enables Save. Apart from biFileSave, it is the only element whose events the class
        /// subscribes to.
        /// </summary>
        internal XpfSpreadsheet.SpreadsheetControl spreadsheetControl1;

        /// <summary>
        /// Hooks Loaded and Unloaded instead of wiring the save handler here, because the ribbon
        /// items are only reliable once the control is in the visual tree; the handler itself is
        /// attached in VelrinexSpreadsheet_Loaded.
        /// </summary>
        public VelrinexSpreadsheet()
        {
            // Must come first: it fills the element fields, and the lines below read
            // spreadsheetControl1 straight away. Subscribing before this call would dereference a
            // null field.
            InitializeComponent();

            // Loaded fires each time the control enters the visual tree, which can happen more
            // than once. That is why the handler checks the initialized flag rather than attaching
            // on every call.
            this.Loaded+=VelrinexSpreadsheet_Loaded;
            // Unloaded only resets the flag. Paired with Loaded, this lets the next load run the
            // attach step again.
            this.Unloaded += VelrinexSpreadsheet_Unloaded;
            // Fires for every edit, so each change after a Save click enables the button again.
            // Example: edit a cell and Save is enabled; click Save and it is disabled; edit again
            // and it is enabled. The lambda captures this control and is never removed.
            spreadsheetControl1.ContentChanged += (s, args) => biFileSave.IsEnabled = true;

        }

        /// <summary>
        /// Clears the flag and nothing else. The Save click handler and the ContentChanged lambda
        /// stay attached, and desktop, serverConnector, events and the static instance all keep
        /// their values.
        /// </summary>
        private void VelrinexSpreadsheet_Unloaded(object sender, RoutedEventArgs e)
        {
            // With the flag false, the next Loaded event passes the guard again.
            initialized = false;
        }

        /// <summary>
        /// The sender is never read, so its nullable annotation does not affect the body.
        /// </summary>
        private void VelrinexSpreadsheet_Loaded(object? sender, RoutedEventArgs e)
        {

            // Reached with initialized false on the first Loaded after construction and on the
            // first Loaded after each Unloaded.
            if (!initialized)
            {
                // Attaches OnSaveToRepositoryItemClick to the Save button, so each later click
                // marks the host desktop dirty and disables the button.
                biFileSave.ItemClick += OnSaveToRepositoryItemClick;
                // Set after the attach, so if attaching throws, the flag stays false and the next
                // Loaded tries again.
                initialized=true;
            }
        }

        /// <summary>
        /// Marks the host desktop's document as changed and greys out Save, so repeated clicks do
        /// not keep raising the dirty state. The button is enabled again when the workbook content changes.
        /// desktop is set only by SetDesktopParent, so a click before that call dereferences null
        /// and throws.
        /// </summary>
        void OnSaveToRepositoryItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // IsDirty is set before the button is disabled. If the setter throws, Save stays
            // enabled and can be clicked again.
            this.desktop.IsDirty=true;
            // Stays disabled until the workbook content changes again; Unloaded and Loaded do not
            // reset it.
            biFileSave.IsEnabled=false;
        }

        #region Plugin Functions 

        /// <summary>
        /// GetDesktopParent function is part of the IPluginObject interface
        /// and needs to be there so the plugin can stay in contact with VelrinexDesktop.
        /// </summary>
        public VelrinexDesktop GetDesktopParent()
        {
            // Returns whatever SetDesktopParent stored last. Before any such call it returns null,
            // even though the return type is not nullable.
            return desktop;
        }

        /// <summary>
        /// Loads the given workbook content into the spreadsheet.
        /// </summary>
        public void Load(byte[] data)
        {
            // The format is always read as xlsx: it is passed explicitly rather than detected from
            // the data. The bytes are wrapped in a MemoryStream over the given array, so a null
            // array throws ArgumentNullException from the MemoryStream constructor before the
            // document is touched. A successful load replaces the workbook currently shown.
            spreadsheetControl1.Document.LoadDocument(new MemoryStream(data), DocumentFormat.Xlsx);
        }
        #endregion


        #region Velrinex Functions

        /// <summary>
        /// SetDesktopParent function is part of the IPluginObject interface
        /// and needs to be there so the plugin can stay in contact with VelrinexDesktop.
        /// 
        /// We use it to remember this instance and to set our serverconnector object.
        /// </summary>
        public void SetDesktopParent(VelrinexDesktop desktop)
        {
            // Stored first, so GetDesktopParent already returns the new desktop even if one of the
            // next lines throws.
            this.desktop = desktop;
            // A null desktop argument throws here, after the field has already been set to null.
            // In that case the connector, events and static instance keep their earlier values.
            serverConnector = desktop.GetServerConnector();
            // Kept in events; no handlers are registered
            // anywhere in this class.
            events = serverConnector.Events;

            // Runs last, so the static slot is only pointed at this control once the desktop,
            // connector and events have all been read without an exception.
            instance = this;
        }

        /// <summary>
        /// HasRights functions checks if we are allowed to load the content into this plugin.
        /// We have to check if the repository is actually a spreadsheet related item.
        /// </summary>
        public bool HasRights(std_repositorycontentV2c repository)
        {
            // Both tests must hold. Example: an item with ContentType DxSpreadsheet and
            // RepositoryType Dox gives true. The same content type with any other repository type,
            // or a Dox item of another content type, gives false. A null repository throws on the
            // first property access.
            return repository.ContentType == RepositoryContentType.DxSpreadsheet
                && repository.RepositoryType == RepositoryItemType.Dox;
        }
        #endregion
    }
}
