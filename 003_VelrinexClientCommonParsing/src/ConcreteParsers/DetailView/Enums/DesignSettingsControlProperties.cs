/*
 * Names each property a design settings control can carry. Each enum member is tied to its short
 * stored key through a Description attribute whose text is a constant from
 * DesignSettingsControlPropertyConstants. The member name and the key differ, so AnchorBottom is
 * keyed as "AB", not "AnchorBottom". Code that maps between a member and its stored text has to go
 * through the attribute, not the member name.
 */
using System;
using System.ComponentModel;
using Velrinex.Client.Common.Utils.Attributes;
using Velrinex.Client.Common.Utils.Extensions;
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Enums;
/// <summary>
/// Members carry no explicit values, so each number is its position: AnchorBottom is 0, AnchorLeft
/// 1 and Width 37. Adding a member in the middle of the alphabetical run shifts the number of every
/// later member, which matters wherever these values are kept as integers.
/// </summary>
public enum DesignSettingsControlProperties
{
    [Description(DesignSettingsControlPropertyConstants.AnchorBottom)] AnchorBottom,
    [Description(DesignSettingsControlPropertyConstants.AnchorLeft)] AnchorLeft,
    [Description(DesignSettingsControlPropertyConstants.AnchorRight)] AnchorRight,
    [Description(DesignSettingsControlPropertyConstants.AnchorTop)] AnchorTop,
    [Description(DesignSettingsControlPropertyConstants.DatabaseObjectName)] DatabaseObjectName,
    [Description(DesignSettingsControlPropertyConstants.DesignGuid)] DesignGuid,
    [Description(DesignSettingsControlPropertyConstants.Fieldname)] Fieldname,
    [Description(DesignSettingsControlPropertyConstants.Header)] Header,
    [Description(DesignSettingsControlPropertyConstants.Height)] Height,
    /// <summary>
    /// Member names with an underscore map to constants without one, so Inputfield_Background takes
    /// InputfieldBackground, whose text is "IFBG".
    /// </summary>
    [Description(DesignSettingsControlPropertyConstants.InputfieldBackground)] Inputfield_Background,
    [Description(DesignSettingsControlPropertyConstants.InputfieldFontBold)] Inputfield_FontBold,
    [Description(DesignSettingsControlPropertyConstants.InputfieldFontItalic)] Inputfield_FontItalic,
    [Description(DesignSettingsControlPropertyConstants.InputfieldFontName)] Inputfield_FontName,
    [Description(DesignSettingsControlPropertyConstants.InputfieldFontSize)] Inputfield_FontSize,
    [Description(DesignSettingsControlPropertyConstants.InputfieldForeground)] Inputfield_Foreground,
    [Description(DesignSettingsControlPropertyConstants.InputfieldVisible)] Inputfield_Visible,
    [Description(DesignSettingsControlPropertyConstants.LabelBackground)] Label_Background,
    [Description(DesignSettingsControlPropertyConstants.LabelFontBold)] Label_FontBold,
    [Description(DesignSettingsControlPropertyConstants.LabelFontItalic)] Label_FontItalic,
    [Description(DesignSettingsControlPropertyConstants.LabelFontName)] Label_FontName,
    [Description(DesignSettingsControlPropertyConstants.LabelFontSize)] Label_FontSize,
    [Description(DesignSettingsControlPropertyConstants.LabelForeground)] Label_Foreground,
    [Description(DesignSettingsControlPropertyConstants.LabelVisible)] Label_Visible,
    [Description(DesignSettingsControlPropertyConstants.LabelWidth)] LabelWidth,
    [Description(DesignSettingsControlPropertyConstants.Left)] Left,
    [Description(DesignSettingsControlPropertyConstants.MaxHeight)] MaxHeight,
    [Description(DesignSettingsControlPropertyConstants.MaxWidth)] MaxWidth,
    [Description(DesignSettingsControlPropertyConstants.MinHeight)] MinHeight,
    [Description(DesignSettingsControlPropertyConstants.MinWidth)] MinWidth,
    /// <summary>
    /// Name is keyed as the single letter "N", while Header, View, DesignGuid and
    /// DatabaseObjectName keep their full words as keys.
    /// </summary>
    [Description(DesignSettingsControlPropertyConstants.Name)] Name,
    [Description(DesignSettingsControlPropertyConstants.NoTabStop)] NoTabStop,
    [Description(DesignSettingsControlPropertyConstants.TabIndex)] TabIndex,
    [Description(DesignSettingsControlPropertyConstants.TabStop)] TabStop,
    [Description(DesignSettingsControlPropertyConstants.Top)] Top,
    [Description(DesignSettingsControlPropertyConstants.Type)] Type,
    [Description(DesignSettingsControlPropertyConstants.View)] View,
    [Description(DesignSettingsControlPropertyConstants.Visible)] Visible,
    [Description(DesignSettingsControlPropertyConstants.Width)] Width,
}
