/*
 * Backs the detail view's designer ribbon with lazily created commands, lists of system font
 * families and sizes, and property-changed callbacks that lead to field updates or a ribbon
 * refresh. Every command shown is enabled through IsControlField, and its execution calls a field
 * layout method. UpdateRibbonCommands is the call to make after the selection changes, since it
 * re-queries command availability and then refreshes. Ribbon values move in both directions:
 * ApplyFontSizeToField copies a selected field's size into RibbonFontSize, and ApplyFontStyle
 * copies RibbonFontSize back onto every selected field. The full-path switches reach selected
 * fields and the fields directly inside selected layout groups.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Types;
using Newtonsoft.Json;
using MessageBox = DevExpress.Xpf.Core.DXMessageBox;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx
{
    public partial class DesignModeRibbon : DependencyObject
    {
        /// <summary>
        /// Created on first read and cached in boldCommand; it runs UpdateFieldVisibility and is
        /// enabled only while IsControlField returns true. A value assigned through the setter
        /// replaces the cached command, so later reads return that one instead.
        /// </summary>
        public RelayCommand BoldCommand
        {
            get
            {
                return boldCommand ??= new RelayCommand(UpdateFieldVisibility, IsControlField);
            }
            set
            {
                boldCommand = value;
            }
        }

        public RelayCommand ItalicCommand
        {
            get
            {
                return italicCommand ??= new RelayCommand(ApplyFieldStyles, IsControlField);
            }
            set
            {
                italicCommand = value;
            }
        }

        public RelayCommand IncreaseFontSizeCommand
        {
            get
            {
                return increaseFontSizeCommand ??= new RelayCommand(ArrangeFieldPositions, IsControlField);
            }
            set
            {
                increaseFontSizeCommand = value;
            }
        }

        public RelayCommand DecreaseFontSizeCommand
        {
            get
            {
                return decreaseFontSizeCommand ??= new RelayCommand(ShrinkFields, IsControlField);
            }
            set
            {
                decreaseFontSizeCommand = value;
            }
        }

        public RelayCommand SetFontSizeCommand
        {
            get
            {
                return setFontSizeCommand ??= new RelayCommand(PositionFieldsReverse, IsControlField);
            }
            set
            {
                setFontSizeCommand = value;
            }
        }

        public IEnumerable<FontFamily> AvailableFontFamilies
        {
            get
            {
                return Fonts.SystemFontFamilies;
            }
        }

        public IEnumerable<int> AvailableFontSizes
        {
            get
            {
                // i is incremented before each yield, so the sequence starts one above the initial
                // value and its last item is 40, produced when i goes from 39 to 40 and ends the
                // loop.
                for (var i = -2; i < 40;)
                    yield return ++i;
            }
        }

        /// <summary>
        /// Static property-changed callback: the sender must be a DesignModeRibbon, because any
        /// other type makes the cast throw InvalidCastException.
        /// </summary>
        private static void OnFontFamilyChanged(object item, DependencyPropertyChangedEventArgs e)
        {
            ((DesignModeRibbon)item).ApplyFieldWidth();
        }

        private static void OnFontWeightChanged(object item, DependencyPropertyChangedEventArgs e)
        {
            ((DesignModeRibbon)item).Refresh();
        }

        private static void OnFontStyleChanged(object item, DependencyPropertyChangedEventArgs e)
        {
            ((DesignModeRibbon)item).ApplyFontStyle();
        }

        private void RefreshFontSelection()
        {
            this.Refresh();
        }

        private void RefreshFontSize()
        {
            this.Refresh();
        }

        private void ApplyFontSizeToField()
        {
            // The as cast yields null for anything that is not a VelrinexControlField, and that
            // case returns early with RibbonFontSize unchanged.
            var selected = (this.SelectedElement as VelrinexControlField);
            if (selected == null)
                return;
            // A missing edit part gives null here, which matches neither branch and falls through
            // to the field's overall FontSize.
            var selectedPart = RibbonEditPart?.Type;
            // The int casts truncate, so a stored size of 10.5 shows in the ribbon as 10.
            if (selectedPart == VelrinexDetailViewEx.DesignModeRibbon.EditPart.Title)
                RibbonFontSize = (int)selected.Label_FontSize;
            else if (selectedPart == VelrinexDetailViewEx.DesignModeRibbon.EditPart.InputField)
                RibbonFontSize = (int)selected.Inputfield_FontSize;
            else
                RibbonFontSize = (int)selected.FontSize;
        }

        private void RefreshSelectedEditPart()
        {
            this.Refresh();
        }

        public void UpdateRibbonCommands()
        {
            // Raising CanExecuteChanged makes bound buttons call IsControlField again, so they
            // enable or disable to match the current selection.
            BoldCommand.RaiseCanExecuteChanged();
            ItalicCommand.RaiseCanExecuteChanged();
            UnderlineCommand.RaiseCanExecuteChanged();
            IncreaseFontSizeCommand.RaiseCanExecuteChanged();
            DecreaseFontSizeCommand.RaiseCanExecuteChanged();
            SetFontSizeCommand.RaiseCanExecuteChanged();
            SetFontFamilyCommand.RaiseCanExecuteChanged();
            SetForegroundCommand.RaiseCanExecuteChanged();
            IsEditEnabled = IsControlField();
            SetBackgroundCommand.RaiseCanExecuteChanged();
            // Refresh comes after every availability value above has been updated.
            Refresh();
        }

        public void EnableFullPathForFields()
        {
            // The null check is what protects the loops; an empty selection would pass through
            // them with no effect anyway.
            if (this.SelectedElements == null || !this.SelectedElements.Any())
                return;
            foreach (var control in this.SelectedElements.OfType<VelrinexControlField>())
            {
                control.ShowFullPath = true;
            }
            // Fields inside selected layout groups get the same flag through
            // EnableFieldsForLayoutGroup.
            foreach (var layout in this.SelectedElements.OfType<DevExpress.Xpf.LayoutControl.LayoutGroup>())
                EnableFieldsForLayoutGroup(layout);
        }

        public void DisableFullPathForFields()
        {
            if (this.SelectedElements == null || !this.SelectedElements.Any())
                return;
            foreach (var control in this.SelectedElements.OfType<VelrinexControlField>())
            {
                control.ShowFullPath = false;
            }
            foreach (var layout in this.SelectedElements.OfType<DevExpress.Xpf.LayoutControl.LayoutGroup>())
                ProcessLayoutGroups(layout);
        }

        internal void EnableFieldsForLayoutGroup(DevExpress.Xpf.LayoutControl.LayoutGroup layout)
        {
            // Only direct children are visited, so fields inside nested groups are not reached by
            // this loop.
            foreach (var control in layout.Children.OfType<VelrinexControlField>())
            {
                control.ShowFullPath = true;
            }
        }

        /// <summary>
        /// The values the ribbon shows for the selected field; Refresh fills them from the field,
        /// ResetRibbonValues clears them.
        /// </summary>
        public string SelectedFontFamily { get; set; }

        /// <summary>
        /// Zero is the cleared value that ResetRibbonValues sets.
        /// </summary>
        public double SelectedFontSize { get; set; }

        public string SelectedColor { get; set; }

        public bool IsReadOnlyChecked { get; set; }

        public bool IsRequiredChecked { get; set; }

        /// <summary>
        /// Whether the ribbon's field editing items apply: true while a field is selected.
        /// </summary>
        public bool IsEditEnabled { get; set; }

        /// <summary>
        /// IsEditEnabled is left as it is here; UpdateRibbonCommands sets it separately.
        /// </summary>
        private void ResetRibbonValues()
        {
            SelectedFontFamily = null;
            SelectedFontSize = 0d;
            SelectedColor = null;
            IsReadOnlyChecked = false;
            IsRequiredChecked = false;
        }

        /// <summary>
        /// Gives the selected fields the font size chosen in the ribbon, on the caption, the input
        /// element or both, as the edit part says.
        /// </summary>
        private void ApplyFontStyle()
        {
            // A null selection returns early, and fields are matched by type, so layout groups in
            // the selection are skipped.
            if (this.SelectedElements == null)
                return;
            foreach (var field in this.SelectedElements.OfType<VelrinexControlField>())
            {
                // Edit part rules: null applies to both parts, Title only to the caption,
                // InputField only to the input element, and any other type to both. For example,
                // Title with RibbonFontSize 14 sets Label_FontSize to 14 and leaves
                // Inputfield_FontSize as it was.
                if (this.RibbonEditPart == null || this.RibbonEditPart.Type != EditPart.Title)
                    field.Inputfield_FontSize = this.RibbonFontSize;
                if (this.RibbonEditPart == null || this.RibbonEditPart.Type != EditPart.InputField)
                    field.Label_FontSize = this.RibbonFontSize;
            }
        }
    }
}
