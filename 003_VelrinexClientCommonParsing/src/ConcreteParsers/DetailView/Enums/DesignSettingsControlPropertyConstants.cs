/*
 * Holds the string keys used in the Description attributes of DesignSettingsControlTypes and
 * DesignSettingsControlProperties. They are const because attribute arguments must be compile-time
 * constants. As a consequence, each value is copied into every assembly that references it when
 * that assembly is compiled, so changing a value requires rebuilding those assemblies.
 */
using System;
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Enums;
/// <summary>
/// Control type keys; all but VelrinexControlField match their own member names.
/// </summary>
public static class DesignSettingsControlTypeConstants
{
    public const string None = "None";
    public const string Button = "Button";
    public const string VelrinexControlField = "ECF";
    public const string VelrinexDashboard = "VelrinexDashboard";
    public const string VelrinexGrid = "VelrinexGrid";
    public const string VelrinexPropertyGrid = "VelrinexPropertyGrid";
    public const string LayoutGroup = "LayoutGroup";
    public const string LayoutControlCustomizationControl = "LayoutControlCustomizationControl";
}
/// <summary>
/// Property keys, mostly one to four letter abbreviations. All 38 values are distinct, so each key
/// maps back to a single enum member. A new or changed key must stay distinct from the rest; pairs
/// such as "MaH" and "MiH" differ by only one letter.
/// </summary>
public static class DesignSettingsControlPropertyConstants
{
    public const string AnchorBottom = "AB";
    public const string AnchorLeft = "AL";
    public const string AnchorRight = "AR";
    public const string AnchorTop = "AT";
    public const string DatabaseObjectName = "DatabaseObjectName";
    public const string DesignGuid = "DesignGuid";
    public const string Fieldname = "FN";
    public const string Header = "Header";
    public const string Height = "H";
    public const string InputfieldBackground = "IFBG";
    public const string InputfieldFontBold = "IFB";
    public const string InputfieldFontItalic = "IFI";
    public const string InputfieldFontName = "IFN";
    public const string InputfieldFontSize = "IFS";
    public const string InputfieldForeground = "IFFG";
    public const string InputfieldVisible = "IFV";
    public const string LabelBackground = "LBG";
    public const string LabelFontBold = "LFB";
    public const string LabelFontItalic = "LFI";
    public const string LabelFontName = "LFN";
    public const string LabelFontSize = "LFS";
    public const string LabelForeground = "LFG";
    public const string LabelVisible = "LV";
    public const string LabelWidth = "LW";
    public const string Left = "L";
    public const string MaxHeight = "MaH";
    public const string MaxWidth = "MaW";
    public const string MinHeight = "MiH";
    public const string MinWidth = "MiW";
    public const string Name = "N";
    public const string NoTabStop = "NTS";
    public const string TabIndex = "TI";
    public const string TabStop = "TS";
    public const string Top = "T";
    public const string Type = "TY";
    public const string View = "View";
    public const string Visible = "V";
    public const string Width = "W";
}
