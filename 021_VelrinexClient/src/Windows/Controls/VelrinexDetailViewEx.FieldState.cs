/*
 * Decides for each detail-view field whether its control is editable or read-only, and collects
 * the layout groups of a layout tree. ConfigureFieldState applies its rules in order: edit mode
 * and parent table, the field's own flags, relation controls, and then the group prefix in the
 * field name. The caller passes the same fieldNames set across calls, so only the first field seen
 * for each group can become editable. CollectLayoutGroups walks a layout tree depth-first and
 * appends every nested LayoutGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx
    {
        private const string FieldGroupSeparator = "FIELD_GROUP_SEPARATOR";

        /// <summary>
        /// The group of fields (the part of a field name before FieldGroupSeparator) that the view
        /// shows read-only; empty for none.
        /// </summary>
        public string ReadOnlyFieldGroup { get; set; } = string.Empty;

        private void ConfigureFieldState(VelrinexControlField controlField, cFieldNames fieldNames)
        {
            // Fields that disallow read-only return here, so their editable, read-only and label
            // settings are left unchanged.
            if (!controlField.AllowReadOnly)
                return;

            string fieldName = controlField.Field.Name;
            // Counts separator occurrences. For example, "A" + separator + "B" splits into two
            // parts, giving 1.
            int separatorCount = fieldName.Split(new[] { FieldGroupSeparator }, StringSplitOptions.None).Length - 1;

            bool editable = true;
            // Only in AddNew or Edit mode does a parent table other than the connector's object
            // lock the field; other modes leave it editable.
            if (EditMode == eDataSetEditMode.AddNew || EditMode == eDataSetEditMode.Edit)
            {
                if (!string.Equals(ParentTableName, ConnectorDataTable.ObjectName))
                    editable = false;
            }

            // A unique-index, control-read-only or protected field is always locked before any
            // group rule runs.
            if (!editable || controlField.Field.UniqueIndexField || controlField.Field.ControlReadOnly || controlField.Field.Protected)
            {
                controlField.IsEditable = false;
                controlField.IsReadonly = true;
            }
            else if (controlField.ControlType == eControlType.BusinessEntityRelationCompleteControl
                     && !string.Equals(ConnectorDataTable.ObjectName, controlField.Field.LinkDatabaseObject))
            {
                controlField.IsEditable = false;
                controlField.IsReadonly = true;
            }
            else if (separatorCount == 1)
            {
                // The group name is the text before the first separator.
                string groupName = fieldName.Substring(0, fieldName.IndexOf(FieldGroupSeparator, StringComparison.Ordinal));

                if (ReadOnlyFieldGroup.Length > 0 && string.Equals(groupName, ReadOnlyFieldGroup))
                {
                    controlField.IsEditable = false;
                    controlField.IsReadonly = true;
                }
                else if (fieldNames.Contains(groupName))
                {
                    controlField.IsEditable = false;
                    controlField.IsReadonly = true;
                }
                else
                {
                    // Recording the group here makes every later field with the same prefix take
                    // the read-only branch above.
                    fieldNames.Add(groupName);

                    // With no connector field of that name the field is editable; otherwise it
                    // copies that field's ControlReadOnly setting.
                    if (!ConnectorDataTable.Fields.ContainsKey(groupName))
                    {
                        controlField.IsEditable = true;
                        controlField.IsReadonly = false;
                    }
                    else
                    {
                        controlField.IsReadonly = ConnectorDataTable.Fields[groupName].ControlReadOnly;
                        controlField.IsEditable = !ConnectorDataTable.Fields[groupName].ControlReadOnly;
                    }
                }
            }
            else if (separatorCount > 1)
            {
                // Names with two or more separators are always read-only.
                controlField.IsEditable = false;
                controlField.IsReadonly = true;
            }
            else
            {
                controlField.IsEditable = true;
                controlField.IsReadonly = false;
            }

            controlField.Label_Visible = controlField.DefaultShowLabel;

            // IsLocked overrides the earlier outcome but clears only IsEditable and leaves
            // IsReadonly as set.
            if (controlField.IsLocked)
                controlField.IsEditable = false;
        }

        private static void CollectLayoutGroups(object element, ref List<LayoutGroup> propList)
        {
            // An element that is not a LayoutControl is added only if it is a LayoutGroup,
            // followed by its child groups; any other element adds nothing.
            if (!(element is LayoutControl currentLayoutControl))
            {
                if (element is LayoutGroup group)
                {
                    propList.Add(group);

                    foreach (LayoutGroup childGroup in group.Children.OfType<LayoutGroup>())
                        CollectLayoutGroups(childGroup, ref propList);
                }

                return;
            }

            // The LayoutControl itself is not added; only its direct child groups are recursed
            // into.
            foreach (LayoutGroup propositionGroup in from obj in currentLayoutControl.Children.OfType<LayoutGroup>()
                                                     select obj)
                CollectLayoutGroups(propositionGroup, ref propList);
        }
    }
}
