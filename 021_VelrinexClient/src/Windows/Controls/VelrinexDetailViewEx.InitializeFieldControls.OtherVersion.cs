/*
 * Sets up the detail view's fields and keyboard navigation. InitializeFieldControls walks the
 * layout tree through CollectTransversableElements and RegisterFocusElement. These link each
 * VelrinexControlField and VelrinexGrid into a Previous/Next chain in child order and collect the
 * fields into VelrinexControlFields. It then sets each marked field's visibility and read-only
 * state, applies lock rules for the "#8800" object, and picks the first editable tab stop as
 * currentField. Tab key presses inside tab controls are sent to the view's own field focus
 * methods.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
{

    private void InitializeFieldControls()
    {
        currentField = null;
        previousFocusedField = null;
        // The list must be fresh before collection, because RegisterFocusElement only appends to
        // it.
        VelrinexControlFields = new List<VelrinexControlField>();

        // Carries the most recently linked element through the recursion; while it is null, the
        // next element registered gets no predecessor.
        ITransversableElement? wFocusable = null;
        CollectTransversableElements(layoutControl, ref wFocusable);

        bool focusFieldFound = false;
        cFieldNames _FieldNames = new();

        // RegisterFocusElement sets both focus fields as a side effect, so they are cleared here
        // and the loop below chooses currentField by its own test.
        currentField = null;
        previousFocusedField = null;

        // Fields without the marker stay in the list and in the navigation chain but are not
        // configured.
        foreach (VelrinexControlField _VelrinexControlField in VelrinexControlFields.Where(HasFieldMarker))
        {
            if (IsDesignMode)
            {
                _VelrinexControlField.Visibility = Visibility.Visible;
                _VelrinexControlField.IsInDesignMode = true;
            }
            else
            {
                // A null DefaultVisible gives false here, so such a field is collapsed.
                _VelrinexControlField.Visibility = _VelrinexControlField.DefaultVisible.GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed;
                _VelrinexControlField.IsInDesignMode = false;
                _VelrinexControlField.ChangeTracker.Reset();
                PrepareDataSource(_VelrinexControlField.DataSource);
                UpdateFieldState(_VelrinexControlField, false);
            }

            MapField(_VelrinexControlField, _FieldNames);
            // Restores the default first so that the object-specific overrides below take
            // precedence.
            _VelrinexControlField.IsReadonly = _VelrinexControlField.DefaultReadOnly;

            if (string.Equals(ConnectorDataTable.ObjectName, "#8800", StringComparison.OrdinalIgnoreCase))
            {
                if (string.Equals(_VelrinexControlField.Fieldname, "#8842", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(_VelrinexControlField.Fieldname, "#8874", StringComparison.OrdinalIgnoreCase))
                {
                    _VelrinexControlField.IsReadonly = false;
                    _VelrinexControlField.IsEditable = true;
                }

                bool lockField = false;
                if (string.Equals(_VelrinexControlField.Fieldname, "#8822", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(_VelrinexControlField.Fieldname, "#6404", StringComparison.OrdinalIgnoreCase))
                {
                    // When isEditLocked is false, both fields are locked. When it is true, only
                    // "#8822" is locked, and not in AddNew mode. For example, with isEditLocked
                    // true, AddNew mode and field "#8822", lockField stays false.
                    if (!isEditLocked)
                        lockField = true;
                    else if (EditMode != eDataSetEditMode.AddNew
                        && string.Equals(_VelrinexControlField.Fieldname, "#8822", StringComparison.OrdinalIgnoreCase))
                        lockField = true;
                }

                if (lockField)
                {
                    _VelrinexControlField.IsReadonly = true;
                    _VelrinexControlField.IsEditable = false;
                }
            }

            // Tests DefaultReadOnly rather than IsReadonly, so the overrides above do not change
            // which field gets the initial focus; currentField is the first match in list order.
            if (!_VelrinexControlField.DefaultReadOnly && _VelrinexControlField.IsTabStop)
            {
                if (currentField is null)
                    currentField = _VelrinexControlField;
                focusFieldFound = true;
            }
        }

        // No field is editable and a tab stop, so the view starts with no focus target.
        if (!focusFieldFound)
        {
            currentField = null;
            previousFocusedField = null;
        }
    }

    /// <summary>
    /// Only LayoutControl and LayoutGroup children are visited; any other element passed in adds
    /// nothing.
    /// </summary>
    private void CollectTransversableElements(UIElement LCObj, ref ITransversableElement? FocusableElement)
    {
        var _LayoutControl = LCObj as LayoutControl;
        if (_LayoutControl is not null)
        {
            foreach (UIElement element in _LayoutControl.Children)
                RegisterFocusElement(element, ref FocusableElement);
            return;
        }

        var _LayoutGroup = LCObj as LayoutGroup;
        if (_LayoutGroup is null)
            return;

        foreach (UIElement loopElement in _LayoutGroup.Children)
            RegisterFocusElement(loopElement, ref FocusableElement);
    }

    /// <summary>
    /// Links fields and grids in visit order and recurses into nested groups. For a tab control,
    /// the key handler is removed before it is added, so repeated initialization leaves a single
    /// subscription.
    /// </summary>
    private void RegisterFocusElement(UIElement element, ref ITransversableElement? FocusableElement)
    {
        if (element is VelrinexControlField)
        {
            var _VelrinexControlField = (VelrinexControlField)element;
            if (currentField is null)
                currentField = _VelrinexControlField;
            previousFocusedField = currentField;

            // Cleared so the newest element ends the chain until a later element is linked after
            // it.
            _VelrinexControlField.NextElement = null;
            _VelrinexControlField.PreviousElement = FocusableElement as IFocusableElement;
            if (FocusableElement is not null)
                FocusableElement.NextElement = element as IFocusableElement;
            FocusableElement = _VelrinexControlField;

            VelrinexControlFields.Add(_VelrinexControlField);
        }
        else if (element is VelrinexGrid)
        {
            var _VelrinexGrid = (VelrinexGrid)element;
            _VelrinexGrid.NextElement = null;
            _VelrinexGrid.PreviousElement = FocusableElement as IFocusableElement;
            if (FocusableElement is not null)
                FocusableElement.NextElement = _VelrinexGrid;
            FocusableElement = _VelrinexGrid;
        }
        else if (element is DXTabControl)
        {
            ((DXTabControl)element).PreviewKeyDown -= new KeyEventHandler(OnTabControlKeyDown);
            ((DXTabControl)element).PreviewKeyDown += new KeyEventHandler(OnTabControlKeyDown);
        }
        else if (element is LayoutGroup)
        {
            // Depth-first descent, so chain order follows the visual nesting of groups.
            CollectTransversableElements((LayoutGroup)element, ref FocusableElement);
        }

    }

    /// <summary>
    /// Only plain Tab and Shift+Tab are intercepted; other keys and modifier combinations keep the
    /// tab control's default handling.
    /// </summary>
    private void OnTabControlKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.None)
        {
            FocusNextField(false);
            // Marking the event handled stops the tab control's own Tab navigation.
            e.Handled = true;
        }
        else if (e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.Shift)
        {
            FocusPreviousField();
            e.Handled = true;
        }
    }
}
