/*
 * Names the kinds of control a design setting can describe, each tied through its Description
 * attribute to a key in DesignSettingsControlTypeConstants. None is the first member and therefore
 * the default value 0. VelrinexControlField is the only member whose key, "ECF", differs from its
 * name.
 */
using System.ComponentModel;
using Velrinex.Client.Common.Utils.Attributes;
using Velrinex.Client.Common.Utils.Extensions;
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.DetailView.Enums;
public enum DesignSettingsControlTypes
{
    [Description(DesignSettingsControlTypeConstants.None)] None,
    [Description(DesignSettingsControlTypeConstants.Button)] Button,
    [Description(DesignSettingsControlTypeConstants.VelrinexControlField)] VelrinexControlField,
    [Description(DesignSettingsControlTypeConstants.VelrinexDashboard)] VelrinexDashboard,
    [Description(DesignSettingsControlTypeConstants.VelrinexGrid)] VelrinexGrid,
    [Description(DesignSettingsControlTypeConstants.VelrinexPropertyGrid)] VelrinexPropertyGrid,
    [Description(DesignSettingsControlTypeConstants.LayoutGroup)] LayoutGroup,
    [Description(DesignSettingsControlTypeConstants.LayoutControlCustomizationControl)] LayoutControlCustomizationControl,
}
