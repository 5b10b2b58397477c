/*
 * Attached boolean setting for a DevExpress PivotGridControl that stops bound fields from moving
 * into or out of the data area. Setting the value subscribes a static handler to
 * FieldAreaChanging. That handler reads each pending move through dynamic access to its arguments
 * and clears Allow to veto it.
 */
using DevExpress.Xpf.PivotGrid;
using System;
using System.Windows;

namespace Velrinex.Client.Windows.Controls.PivotGrid.Helpers
{
    public class FieldAreaHelper : DependencyObject
    {
        public static readonly DependencyProperty FixAreasProperty =
            DependencyProperty.RegisterAttached(nameof(FixAreasProperty).Replace("Property", ""),
                typeof(bool),
                typeof(FieldAreaHelper),
                new PropertyMetadata(new PropertyChangedCallback(FixAreasChanged)));

        /// <summary>
        /// Both accessors accept only a PivotGridControl; any other element, null included, raises
        /// ArgumentNullException.
        /// </summary>
        public static bool GetFixAreas(DependencyObject element)
        {
            if (element is PivotGridControl)
                return (bool)((PivotGridControl)element).GetValue(FixAreasProperty);

            throw new ArgumentNullException("element");
        }

        public static void SetFixAreas(DependencyObject element, bool value)
        {
            if (element is PivotGridControl)
                element.SetValue(FixAreasProperty, value);
            else
                throw new ArgumentNullException("element");
        }

        /// <summary>
        /// For a PivotGridControl, a change of the attached value adds the shared static handler
        /// below to FieldAreaChanging.
        /// </summary>
        private static void FixAreasChanged(object obj, DependencyPropertyChangedEventArgs e)
        {
            PivotGridControl pivotCtrl = obj as PivotGridControl;

            if (pivotCtrl != null)
                pivotCtrl.FieldAreaChanging += PivotCtrl_FieldAreaChanging;
        }

        private static void PivotCtrl_FieldAreaChanging(object sender, object e)
        {
            PivotGridField fieldArgs = default(PivotGridField);

            // The event argument is read dynamically, so Field, NewArea and Allow are resolved at
            // run time; a Field that is not a PivotGridField makes the cast throw.
            if ((fieldArgs = (PivotGridField)((dynamic)e).Field) != null)
            {
                DependencyObject owner = ((dynamic)fieldArgs).Owner;

                // Vetoes apply only when the owning control has no LayoutSource, and then only to
                // bound fields.
                if (owner is PivotGridControl && ((dynamic)(PivotGridControl)owner).LayoutSource == null)
                {
                    if (fieldArgs.UnboundColumnType == FieldUnboundColumnType.Bound)
                    {
                        // Example: a bound field in DataArea dragged to RowArea gets Allow =
                        // false; one in RowArea may move to ColumnArea but is refused a move into
                        // DataArea.
                        if (fieldArgs.Area == FieldArea.DataArea)
                        {
                            if (((dynamic)e).NewArea != FieldArea.DataArea)
                                ((dynamic)e).Allow = false;
                        }
                        else
                        {
                            if (((dynamic)e).NewArea == FieldArea.DataArea)
                                ((dynamic)e).Allow = false;
                        }
                    }
                }
            }
        }
    }
}
