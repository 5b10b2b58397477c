/*
 * Builds a form designer's side panel: a tree of an object's fields and, when the server reports
 * child database objects, a list of child grids plus a dashboard entry. The tree is filled lazily.
 * SindDarStellbar fetches and sorts one object's fields, puts top-level ones straight into the
 * tree, and gives each selection-box field that links to another object a placeholder child whose
 * FieldTag holds the arguments for the next call. ItemExpanded finds that placeholder when its
 * node opens, removes it and replays SindDarStellbar for the linked object. Double-clicking a tree
 * field or a list entry asks HostingControl to create the matching control, then refreshes its
 * grid control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Forms
{
    public class FormDesignerControlGroupBar : Grid
    {
        /// <summary>
        /// One entry of the child-grid list box: Caption is what the list shows, and the runtime
        /// type of Tag decides what ListGrids_MouseDoubleClick creates.
        /// </summary>
        public class FormDesignerControl
        {
            string caption;
            object tag;

            public string Caption
            {
                get
                {
                    return caption;
                }
                set
                {
                    caption = value;
                }
            }

            public object Tag
            {
                get
                {
                    return tag;
                }
                set
                {
                    tag = value;
                }
            }
        }

        /// <summary>
        /// The argument set for a deferred SindDarStellbar call, stored on a placeholder so that
        /// expanding the node replays the call with the same parent name, caption prefix, linked
        /// object and path.
        /// </summary>
        private class FieldTag
        {
            public FormDesignerField Field { get; set; }

            public List<FormDesignerField> Fields { get; set; }

            public string ParentFieldName { get; set; }

            public string FirstParentCaption { get; set; }

            public string DatabaseObjectName { get; set; }

            public List<string> FromObjects { get; set; }
        }


        /// <summary>
        /// Source of the child object list and of every field list loaded into the tree.
        /// </summary>
        private readonly Client.Common.DataLayer.ServerClasses.IServerConnector ServerConnector;

        /// <summary>
        /// Receives every control created from a double-click and is refreshed after each one.
        /// </summary>
        readonly VelrinexDetailViewEx HostingControl;
        readonly TreeView fieldTree;
        readonly ListBox listBox;

        /// <summary>
        /// Filled with five tools by AddToolBox in the constructor.
        /// </summary>
        readonly List<FormDesignerTool> DesignerControls;

        /// <summary>
        /// Root field list; stays null until SindDarStellbar meets the first displayable top-level
        /// field, then collects every top-level entry.
        /// </summary>
        List<FormDesignerField> _fields;

        public FormDesignerControlGroupBar(VelrinexDetailViewEx detailViewEx, Client.Common.DataLayer.ServerClasses.IServerConnector connector, string objectName)
        {
            this.ServerConnector = connector;
            this.HostingControl = detailViewEx;

            // Row 0 is a fixed 24 units for the label and row 1 takes the remaining space for the
            // field tree.
            RowDefinitions.Add(new RowDefinition { Height = new System.Windows.GridLength(24) });
            RowDefinitions.Add(new RowDefinition());

            // Rows 2 and 3 for the list caption and list box are added only if this conversion
            // yields a value; otherwise Grid clamps the row indexes set below to the last existing
            // row.
            object rowHeight = new GridLengthConverter().ConvertFromString(SingletonHolder635.anLZAN2gR(4814, SingletonHolder635.SharedInstance1));
            if (rowHeight != null)
            {
                RowDefinitions.Add(new RowDefinition { Height = (GridLength)rowHeight });
                RowDefinitions.Add(new RowDefinition { Height = (GridLength)rowHeight });
            }

            DesignerControls = new List<FormDesignerTool>();

            Label label = new Label
            {
                Content = vwMwoodOn88f6jlbdr.anLZAN2gR(vwMwoodOn88f6jlbdr.Instance08),
                FontWeight = FontWeights.Bold,
                VerticalAlignment = VerticalAlignment.Top,
                VerticalContentAlignment = VerticalAlignment.Top
            };
            Children.Add(label);
            Grid.SetRow(label, 0);

            fieldTree = new TreeView();
            fieldTree.FontSize = 12;
            fieldTree.ItemTemplate = (DataTemplate)Application.Current.Resources[SingletonHolder635.anLZAN2gR(4894, SingletonHolder635.SharedInstance1)];
            Children.Add(fieldTree);
            fieldTree.Padding = new Thickness(0);
            fieldTree.Margin = new Thickness(3, 0, 1, 0);
            Grid.SetRow(fieldTree, 1);
            // Registered on the tree itself, so Expanded events bubbling up from nested
            // TreeViewItems at any depth reach ItemExpanded.
            fieldTree.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(ItemExpanded));

            // The result is used at once, so the list part is built only when this call returns a
            // value; if it is null, listBox stays null and its double-click handler is never
            // attached.
            cChildDatabaseObjects childObjects = AsyncHelper.Await(async () => await connector.GetObjectChildDatabaseObjects(objectName));

            if (childObjects != null)
            {
                TextBlock textBlock = new TextBlock();
                Children.Add(textBlock);
                textBlock.FontWeight = FontWeights.Bold;
                textBlock.Text = vwMwoodOn88f6jlbdr.anLZAN2gR(vwMwoodOn88f6jlbdr.Instance08);
                textBlock.Margin = new Thickness(3, 3, 0, 3);
                Grid.SetRow(textBlock, 2);

                listBox = new ListBox();
                listBox.FontSize = 12;
                listBox.Width = 90;
                listBox.ItemTemplate = (DataTemplate)Application.Current.Resources[SingletonHolder635.anLZAN2gR(4964, SingletonHolder635.SharedInstance1)];
                Children.Add(listBox);
                listBox.Padding = new Thickness(0);
                listBox.Margin = new Thickness(3, 4, 1, 0);
                Grid.SetRow(listBox, 3);
                listBox.MouseDoubleClick += ListGrids_MouseDoubleClick;

                // Child grids are added first, so the dashboard entry below always comes last in
                // the list.
                AlsRootControl(childObjects);

                listBox.Items.Add(new FormDesignerControl { Caption = SingletonHolder635.anLZAN2gR(5044, SingletonHolder635.SharedInstance1), Tag = new VelrinexDashboardOld(null, null) });
            }

            AddToolBox(SingletonHolder635.anLZAN2gR(5066, SingletonHolder635.SharedInstance1), vwMwoodOn88f6jlbdr.anLZAN2gR(vwMwoodOn88f6jlbdr.Instance09), vwMwoodOn88f6jlbdr.anLZAN2gR(vwMwoodOn88f6jlbdr.Instance10));
            AddToolBox(SingletonHolder635.anLZAN2gR(5084, SingletonHolder635.SharedInstance1), vwMwoodOn88f6jlbdr.anLZAN2gR(vwMwoodOn88f6jlbdr.Instance11), vwMwoodOn88f6jlbdr.anLZAN2gR(vwMwoodOn88f6jlbdr.Instance12));
            AddToolBox(SingletonHolder635.anLZAN2gR(5098, SingletonHolder635.SharedInstance1), vwMwoodOn88f6jlbdr.anLZAN2gR(vwMwoodOn88f6jlbdr.Instance13), vwMwoodOn88f6jlbdr.anLZAN2gR(vwMwoodOn88f6jlbdr.Instance14));
            AddToolBox(SingletonHolder635.anLZAN2gR(5112, SingletonHolder635.SharedInstance1), vwMwoodOn88f6jlbdr.anLZAN2gR(vwMwoodOn88f6jlbdr.Instance15), vwMwoodOn88f6jlbdr.anLZAN2gR(vwMwoodOn88f6jlbdr.Instance16));
            AddToolBox(SingletonHolder635.anLZAN2gR(5126, SingletonHolder635.SharedInstance1), vwMwoodOn88f6jlbdr.anLZAN2gR(vwMwoodOn88f6jlbdr.Instance17), vwMwoodOn88f6jlbdr.anLZAN2gR(vwMwoodOn88f6jlbdr.Instance18));

            // _fields is still null here, so the tree has no ItemsSource and SindDarStellbar may
            // add top-level entries to fieldTree.Items directly, which WPF allows only while
            // ItemsSource is null.
            fieldTree.ItemsSource = _fields;
            // Root load: no parent name or caption prefix and no path yet. The constructor does
            // not wait, so the tree fills after the server answers.
            _ = SindDarStellbar(null, _fields, string.Empty, string.Empty, objectName, null);

            fieldTree.MouseDoubleClick += ListFields_MouseDoubleClick;
        }

        /// <summary>
        /// The list holds child grids (Tag is a cChildDatabaseObject) and the dashboard entry (Tag
        /// is a VelrinexDashboardOld). Anything else is ignored.
        /// </summary>
        async void ListGrids_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (listBox.SelectedItem != null)
            {
                FormDesignerControl item = (FormDesignerControl)listBox.SelectedItem;

                try
                {
                    cChildDatabaseObject childObject = item.Tag as cChildDatabaseObject;

                    if (childObject != null)
                    {
                        Control c = HostingControl.CreateGridControl(childObject);
                        await HostingControl.AddGridControlAsync(c, true);
                        HostingControl.ResizeMovableAdornerForControlAsync(c);
                    }
                    else if (item.Tag is VelrinexDashboardOld)
                    {
                        VelrinexDashboardOld dashboard = HostingControl.CreateDashboard();
                        await dashboard.LoadAsync();
                        HostingControl.ResizeMovableAdornerForControlAsync(dashboard);
                    }
                }
                catch (Exception ex)
                {
                    VelrinexMessageBox.Show(Window.GetWindow(this), SingletonHolder635.anLZAN2gR(169104, SingletonHolder635.SharedInstance1), ex, null);
                }
            }

            // Runs on every double-click, even when nothing is selected or the creation failed.
            HostingControl.RefreshGridControl();
        }

        /// <summary>
        /// Placeholder entries carry a null Field, so only real field entries are meant to reach
        /// the Type check below.
        /// </summary>
        async void ListFields_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (fieldTree.SelectedItem != null)
            {
                FormDesignerField item = (FormDesignerField)fieldTree.SelectedItem;

                // Fields typed Invalid are shown in the tree but produce no control.
                if (item.Field.Type != eFieldType.Invalid)
                {
                    try
                    {
                        VelrinexControlField control = await HostingControl.CreateControlFieldAsync(item.Field);
                        HostingControl.ResizeMovableAdornerForControlAsync(control);
                    }
                    catch (Exception ex)
                    {
                        VelrinexMessageBox.Show(Window.GetWindow(this), SingletonHolder635.anLZAN2gR(169046, SingletonHolder635.SharedInstance1), ex, null);
                    }
                }
            }

            // As in the list handler, the refresh runs whether or not a control was made.
            HostingControl.RefreshGridControl();
        }


        /// <summary>
        /// item must be a cField, otherwise the cast throws.
        /// </summary>
        private static FormDesignerField NeuerEintrag(ICollection<FormDesignerField> listItems, object item)
        {
            cField field = (cField)item;
            FormDesignerField newItem = new FormDesignerField(field, field.Name, field.Caption, field.Description);
            listItems.Add(newItem);
            return newItem;
        }

        /// <summary>
        /// Adds one dummy child to a link field's Fields list so its node can be expanded before
        /// the linked object's fields are loaded.
        /// </summary>
        private void NeuerPlatzhalter(FormDesignerField item, List<FormDesignerField> myFields, string parentFieldName, string firstParentCaption, string databaseObjectName, List<string> fromObjects)
        {
            FieldTag fieldTag = new FieldTag
            {
                Field = item,
                Fields = myFields,
                ParentFieldName = parentFieldName,
                FirstParentCaption = firstParentCaption,
                DatabaseObjectName = databaseObjectName,
                FromObjects = fromObjects
            };

            // The caption gets the same suffix that ItemExpanded searches for to recognise a
            // placeholder; Field is null because it stands for no real field.
            FormDesignerField placeholder = new FormDesignerField(null, SingletonHolder635.anLZAN2gR(5162, SingletonHolder635.SharedInstance1), item.Caption + SingletonHolder635.anLZAN2gR(5138, SingletonHolder635.SharedInstance1), string.Empty) { Tag = fieldTag };
            myFields.Add(placeholder);
        }

        /// <summary>
        /// Wähle das Objekt <see cref="cChildDatabaseObjects"/> als root.
        /// </summary>
        private void AlsRootControl(cChildDatabaseObjects viewSelector)
        {
            // One list entry per child object; its Tag is the child object itself, which
            // ListGrids_MouseDoubleClick reads back as a cChildDatabaseObject.
            if (viewSelector == null) return;

            foreach (FormDesignerControl item in viewSelector.Select(x => new FormDesignerControl
            {
                Caption = SingletonHolder635.anLZAN2gR(169002, SingletonHolder635.SharedInstance1) + x.Value.GetDataBaseControlName(),
                Tag = x.Value
            }))
            {

                listBox.Items.Add(item);
            }
        }


        /// <summary>
        /// Each measure pass records the space the parent offers as this grid's maximum size before
        /// measuring the children as usual.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            MaxHeight = constraint.Height;
            MaxWidth = constraint.Width;
            return base.MeasureOverride(constraint);
        }

        /// <summary>
        /// Loads the fields of databaseObjectName. At the root, myFields is null and
        /// parentFieldName empty; nested calls add to the parent entry's Fields list and prefix
        /// names and captions.
        /// </summary>
        private async Task SindDarStellbar(FormDesignerField item, List<FormDesignerField> myFields, string parentFieldName, string firstParentCaption, string databaseObjectName, List<string> fromObjects)
        {
            bool darstellbar = true;

            // Guards against link cycles by counting how often this object already occurs in the
            // path. Example: path [Root, B] and a link back to Root gives count 1, so it loads and
            // the path becomes [Root, B, Root]; a later link to Root in that branch gives count 2
            // and returns with nothing added.
            if (fromObjects != null)
            {
                int count = 0;
                foreach (string o in fromObjects.Where(x => String.Equals(x, databaseObjectName, StringComparison.OrdinalIgnoreCase)))
                {
                    ++count;
                    if (count > 1)
                    {
                        darstellbar = false;
                        break;
                    }
                }
            }

            if (!darstellbar)
                return;

            if (fromObjects == null)
                fromObjects = new List<string>();

            // The path is extended only after the check passes; each link below receives its own
            // copy, so sibling branches do not see each other's visits.
            fromObjects.Add(databaseObjectName);

            cFields fields = await this.ServerConnector.GetObjectFields(databaseObjectName, false);

            // Insertion sort by caption, ignoring case: a field is inserted before the first
            // caption it is strictly less than, so equal captions keep their server order.
            // Example: captions b, A, a give [b], then [A, b], then [A, a, b].
            List<cField> sortedFields = new System.Collections.Generic.List<cField>();
            foreach (KeyValuePair<string, cField> entry in fields)
            {
                bool eintrag = false;


                int index = 0;
                // Sortieren
                foreach (var sortedField in sortedFields)
                {
                    if (String.Compare(entry.Value.Caption, sortedField.Caption, StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        sortedFields.Insert(index, entry.Value);
                        eintrag = true;
                        break;
                    }
                    ++index;
                }

                if (!eintrag)
                {
                    sortedFields.Add(entry.Value);
                }
            }

            foreach (var serverField in sortedFields)
            {
                // Fields whose name fails IsDarstellbar for the current level, top-level or
                // nested, are left out of the tree.
                if (!serverField.Name.IsDarstellbar(parentFieldName.Length > 0))
                    continue;

                // The caption and name changes below are applied to the result of Copy, not to
                // serverField.
                cField field = serverField.Copy();

                // The first displayable top-level field creates the root list; at the root
                // myFields was null, so it must point at that list before NeuerEintrag.
                if (_fields == null)
                {
                    _fields = new List<FormDesignerField>();
                    myFields = _fields;
                }

                // Names build a full path from parent names, but captions use only the top-level
                // link field's caption as prefix, because nested calls pass firstParentCaption
                // through unchanged.
                if (parentFieldName.Length > 0)
                {
                    field.Caption = firstParentCaption + SingletonHolder635.anLZAN2gR(5330, SingletonHolder635.SharedInstance1) + serverField.Caption;
                    field.Name = parentFieldName + SingletonHolder635.anLZAN2gR(5342, SingletonHolder635.SharedInstance1) + serverField.Name;
                }

                FormDesignerField designerField = NeuerEintrag(myFields, field);

                // Only selection boxes that link to another object become expandable nodes.
                if (field.LinkDatabaseObject.Length > 0 && field.ControlType == eControlType.Selectionbox)
                {
                    // A top-level link field also becomes the caption prefix for everything loaded
                    // beneath it.
                    if (parentFieldName.Length == 0)
                    {
                        fieldTree.Items.Add(designerField);
                        firstParentCaption = field.Caption;
                    }

                    designerField.Fields = new List<FormDesignerField>();
                    List<string> objects = fromObjects.ToList();

                    // The link field's full name becomes the next parent name, and a copy of the
                    // path goes with the placeholder.
                    NeuerPlatzhalter(designerField, designerField.Fields, field.Name, firstParentCaption, field.LinkDatabaseObject, objects);
                }
                else if (parentFieldName.Length == 0)
                {
                    fieldTree.Items.Add(designerField);
                }
            }
        }

        private void AddToolBox(string typeDescriptor, string typeDescriptorText, string id)
        {
            DesignerControls.Add(new FormDesignerTool(typeDescriptor, typeDescriptorText, id));
        }



        /// <summary>
        /// Acts only on a node whose single child is a FormDesignerField with the placeholder
        /// suffix in its caption; each other expansion returns at one of these checks.
        /// </summary>
        async void ItemExpanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem tvi = e.OriginalSource as TreeViewItem;

            if (tvi == null)
                return;

            if (tvi.Items.Count != 1)
                return;

            FormDesignerField placeholder = tvi.Items[0] as FormDesignerField;

            if (placeholder == null)
                return;

            if (placeholder.Caption.IndexOf(SingletonHolder635.anLZAN2gR(5138, SingletonHolder635.SharedInstance1), StringComparison.Ordinal) < 0)
                return;

            try
            {
                // Empties the parent's child list before loading, which removes the placeholder;
                // once loaded, a node holding no child or real children is left alone by the
                // checks above.
                if (tvi.Header is FormDesignerField expandedField)
                    expandedField.Fields.Clear();

                FieldTag fieldTag = placeholder.Tag as FieldTag;

                if (fieldTag == null)
                    return;

                // Replays the load exactly as captured when the placeholder was made, filling the
                // cleared Fields list of the expanded entry.
                await SindDarStellbar(fieldTag.Field, fieldTag.Fields, fieldTag.ParentFieldName, fieldTag.FirstParentCaption, fieldTag.DatabaseObjectName, fieldTag.FromObjects);
            }
            catch (UnauthorizedAccessException ex)
            {
                VelrinexMessageBox.Show(Window.GetWindow(this), SingletonHolder635.anLZAN2gR(169018, SingletonHolder635.SharedInstance1), ex, null);
            }
        }
    }
}
