/*
 * Supports the design-mode ribbon's editing of detail-view fields and grids. Refresh copies the
 * selected element's font, colour and flags into the ribbon's values, and the toggle methods flip
 * read-only, editing or required flags across the whole selection. Property overrides go through
 * SetFieldValue to ApplyFieldValue, which updates a matching entry by name or appends a new one.
 * The helpers also supply a sorted font list and disable field editors inside nested layout
 * groups.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.PluginAttribute;
using DevExpress.Xpf.Ribbon;
using System.Runtime.CompilerServices;
using Velrinex.Client.Windows.Controls;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : System.Windows.Controls.UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        /// <summary>
        /// A ribbon class for design-mode. It is used while editing.
        /// </summary>
        public partial class DesignModeRibbon : DependencyObject
        {
            /// <summary>
            /// Disables all <see cref="VelrinexControlField"/> editors in a layout group and its child groups.
            /// </summary>
            /// <param name="layout">The layout group whose fields shall be disabled.</param>
            internal void ProcessLayoutGroups(LayoutGroup layout)
            {
                // Only direct children are checked here; any element that is neither a field nor a
                // LayoutGroup is skipped, and its contents are not searched.
                foreach (VelrinexControlField simpleControlField in layout.Children.OfType<VelrinexControlField>())
                    simpleControlField.IsEnabled = false;

                // Recursion reaches every nesting level, so a field three groups deep is disabled
                // too.
                foreach (LayoutGroup childLevelGroup in layout.Children.OfType<LayoutGroup>())
                    ProcessLayoutGroups(childLevelGroup);
            }

            /// <summary>
            /// Fills the ribbon with all needed information.
            /// </summary>
            /// <returns>A completed task.</returns>
            private Task Refresh()
            {
                // Clearing first keeps values from the previous selection from showing when the
                // new element is not a field.
                ResetRibbonValues();

                // A grid sets only the read-only state and then leaves through the null check
                // below, because it is not a VelrinexControlField.
                if (SelectedElement is VelrinexGrid velrinexGrid)
                    IsReadOnlyChecked = !velrinexGrid.AllowEditing;

                VelrinexControlField simpleControlField = SelectedElement as VelrinexControlField;
                if (simpleControlField == null)
                    return Task.CompletedTask;

                // With no RibbonEditPart the part defaults to WholeControl, which takes the
                // input-field branch below; only Title shows the label's font and colour.
                EditPart editPart = RibbonEditPart?.Type ?? EditPart.WholeControl;
                if (editPart == EditPart.Title)
                {
                    SelectedFontFamily = simpleControlField.Label_FontName;
                    SelectedFontSize = simpleControlField.Label_FontSize;
                    SelectedColor = simpleControlField.Label_Foreground.ToString();
                }
                else
                {
                    SelectedFontFamily = simpleControlField.Inputfield_FontName;
                    SelectedFontSize = simpleControlField.Inputfield_FontSize;
                    SelectedColor = simpleControlField.Inputfield_Foreground.ToString();
                }

                // These flags come from the field itself whichever part is being edited.
                IsReadOnlyChecked = simpleControlField.IsReadonly;
                IsRequiredChecked = simpleControlField.IsRequired;

                return Task.CompletedTask;
            }

            private void SetFieldValue(VelrinexControlField velrinexControlField, object propertyValue, string propertyName)
            {
                if (velrinexControlField == null)
                    return;
                // Fields without a property list (SetProperties) are not written to.
                if (velrinexControlField.SetProperties == null)
                    return;
                // Passing true sends the value to DesignModeCache rather than SetProperties.
                ApplyFieldValue(velrinexControlField, true, propertyValue, propertyName);
            }

            /// <summary>
            /// Updates an existing override in place. The update flag selects the design-mode cache when true
            /// and SetProperties when false. Returns false when no entry has that property name, so
            /// the caller can add one instead. The designer host must be a VelrinexControlField, or
            /// the cast throws.
            /// </summary>
            private static bool TrySetPropertyValue(object designerHost, bool update, object propertyValue, object propertyName)
            {
                string name = (string)propertyName;
                List<VelrinexControlField.CSetProperty> xmlProperties;
                if (update)
                    xmlProperties = ((VelrinexControlField)designerHost).DesignModeCache;
                else
                    xmlProperties = ((VelrinexControlField)designerHost).SetProperties;
                // The name match is case-sensitive string equality, so "Width" and "width" are
                // separate entries.
                if (!xmlProperties.Exists(delegate (VelrinexControlField.CSetProperty x) { return x.Name == name; }))
                    return false;
                var xmlProperty = xmlProperties.Find(delegate (VelrinexControlField.CSetProperty x) { return x.Name == name; });
                xmlProperty.Value = propertyValue;
                return true;
            }

            /// <summary>
            /// Appends without checking for an existing name, so callers must first try an update,
            /// as ApplyFieldValue does, to avoid duplicate entries.
            /// </summary>
            private static void AddSetProperty(object designerHost, bool update, object propertyValue, object propertyName)
            {

                List<VelrinexControlField.CSetProperty> list;
                if (update)
                {
                    list = ((VelrinexControlField)designerHost).DesignModeCache;
                }
                else
                {
                    list = ((VelrinexControlField)designerHost).SetProperties;
                }
                var newProperty = new VelrinexControlField.CSetProperty();
                newProperty.Name = (string)propertyName;
                newProperty.Value = propertyValue;
                list.Add(newProperty);
            }

            /// <summary>
            /// The update flag selects the same list in both calls, so the lookup and the append
            /// act on one list.
            /// </summary>
            private static void ApplyFieldValue(object designerHost, bool update, object propertyValue, object propertyName)
            {
                var velrinexControlField = (VelrinexControlField)designerHost;
                if (!TrySetPropertyValue(velrinexControlField, update, propertyValue, propertyName))
                    AddSetProperty(velrinexControlField, update, propertyValue, propertyName);
            }

            /// <summary>
            /// Returns false when nothing, or something other than a control field, is selected.
            /// </summary>
            private bool IsControlFieldValid()
            {
                VelrinexControlField simpleControlField = SelectedElement as VelrinexControlField;
                if (simpleControlField == null)
                    return false;
                return string.Equals(simpleControlField.FieldType, "");
            }

            /// <summary>
            /// This is a type test only, so any selected VelrinexControlField passes, whatever its
            /// field type.
            /// </summary>
            private bool IsControlField()
                => (this.SelectedElement is VelrinexControlField);

            private bool IsControlFieldOrGrid()
            {
                return ((this.SelectedElement is VelrinexControlField) || (this.SelectedElement is VelrinexGrid));
            }

            /// <summary>
            /// Each selected element is flipped independently, so if one field is read-only and
            /// another is editable, the two swap states. Grids flip AllowEditing instead, and other
            /// elements are ignored.
            /// </summary>
            private void ToggleReadOnly()
            {
                foreach (FrameworkElement element in SelectedElements)
                {
                    if (element is VelrinexControlField simpleControlField)
                        simpleControlField.IsReadonly = !simpleControlField.IsReadonly;

                    VelrinexGrid velrinexGrid = element as VelrinexGrid;
                    if (velrinexGrid != null)
                        velrinexGrid.AllowEditing = !velrinexGrid.AllowEditing;
                }
            }

            /// <summary>
            /// Flips IsRequired on selected fields in selection order, stopping entirely at the
            /// first selected element that is not a VelrinexControlField.
            /// </summary>
            private void ResetChildFields()
            {
                foreach (FrameworkElement element in SelectedElements)
                {
                    VelrinexControlField simpleControlField = element as VelrinexControlField;
                    if (simpleControlField == null)
                        return;
                    simpleControlField.IsRequired = !simpleControlField.IsRequired;
                }
            }

            /// <summary>
            /// Merges the system font families with TemplateHeaderFontFamily and orders them by
            /// their string form, so the template font is listed among the installed fonts in that
            /// order.
            /// </summary>
            private static IEnumerable<FontFamily> GetSortedFontFamilies()
            {
                List<FontFamily> list = new List<FontFamily>();

                list.AddRange(Fonts.SystemFontFamilies);
                list.Add(TemplateHeaderFontFamily);
                return list.OrderBy(item => item.ToString()).ToList();
            }
        }
    }
}
