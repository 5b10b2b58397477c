/*
 * Declares the enumerations that classify conditional formats: preset format names, condition
 * types, value comparison rules and ranking rules. Each enum starts with None, so a value left
 * unset reads as None.
 */
#region Using Directives
using Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml.Settings;
#endregion // Using Directives
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions;
/// <summary>
/// Presets are grouped between Start and End marker members, which are themselves members.
/// IconSetStart is 1 and IconSetEnd 25, and DataBarStart 26 and DataBarEnd 43. Within the data
/// bars, gradient bars are nested from 27 to 34 and solid bars from 35 to 42. ColorScaleStart is 44
/// and ColorScaleEnd 57, and PredefinedFormatStart 58 and PredefinedFormatEnd 69. Adding a preset
/// before the end of any group shifts every later number, including the markers.
/// </summary>
public enum PredefinedFormatNames
{
    None,
    IconSetStart,
    Arrows3ColoredIconSet,
    Arrows4ColoredIconSet,
    Arrows5ColoredIconSet,
    Arrows3GrayIconSet,
    Arrows4GrayIconSet,
    Arrows5GrayIconSet,
    Triangles3IconSet,
    TrafficLights4IconSet,
    TrafficLights3RimmedIconSet,
    TrafficLights3UnrimmedIconSet,
    Signs3IconSet,
    Symbols3CircledIconSet,
    Symbols3UncircledIconSet,
    Flags3IconSet,
    Starts3IconSet,
    Quarters5IconSet,
    Boxes5IconSet,
    Ratings5IconSet,
    Ratings4IconSet,
    RedToBlackIconSet,
    PositiveNegativeArrowsGrayIconSet,
    PositiveNegativeArrowsColoredIconSet,
    PositiveNegativeTrianglesIconSet,
    IconSetEnd,

    DataBarStart,
    DataBarGradienStart,
    BlueGradientDataBar,
    GreenGradientDataBar,
    RedGradientDataBar,
    OrangeGradientDataBar,
    LightBlueGradientDataBar,
    PurpleGradientDataBar,
    DataBarGradienEnd,
    DataBarSolidStart,
    BlueSolidDataBar,
    GreenSolidDataBar,
    RedSolidDataBar,
    OrangeSolidDataBar,
    LightBlueSolidDataBar,
    PurpleSolidDataBar,
    DataBarSolidEnd,
    DataBarEnd,

    ColorScaleStart,
    GreenYellowRedColorScale,
    RedYellowGreenColorScale,
    GreenWhiteRedColorScale,
    RedWhiteGreenColorScale,
    BlueWhiteRedColorScale,
    RedWhiteBlueColorScale,
    WhiteRedColorScale,
    RedWhiteColorScale,
    GreenWhiteColorScale,
    WhiteGreenColorScale,
    GreenYellowColorScale,
    YellowGreenColorScale,
    ColorScaleEnd,

    PredefinedFormatStart,
    LightRedFillWithDarkRedText,
    YellowFillWithDarkYellowText,
    GreenFillWithDarkGreenText,
    LightRedFill,
    LightGreenFill,
    RedText,
    GreenText,
    BoldText,
    ItalicText,
    StrikethroughText,
    PredefinedFormatEnd
}
/// <summary>
/// Condition kinds, with None at zero for an unset type.
/// </summary>
public enum TypeNames
{
    None,
    ColorScaleFormatCondition,
    DataBarFormatCondition,
    FormatCondition,
    IconSetFormatCondition,
    TopBottomRuleFormatCondition
}
public enum ValueRule
{
    None,
    Expression,
    Between,
    Equal,
    Greater,
    GreaterOrEqual,
    Less,
    LessOrEqual,
    NotBetween,
    NotEqual
}
public enum Rules
{
    None,
    AboveAverage,
    BelowAverage,
    TopItems,
    TopPercent,
    BottomItems,
    BottomPercent
}
