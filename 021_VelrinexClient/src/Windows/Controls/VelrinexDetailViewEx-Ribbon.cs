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
        public RelayCommand BoldCommand
        {
            get
            {
                // Created lazily on first read and gated on IsControlField. Assigning a command
                // replaces the cached one.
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
                return gPYPY0BioDf ??= new RelayCommand(ApplyFieldStyles, IsControlField);
            }
            set
            {
                gPYPY0BioDf = value;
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
                return decreaseFontSizeCommand ??= new RelayCommand(cRYPakm45fg, IsControlField);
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
                // Lists the fonts installed on the machine, as WPF enumerates them.
                return Fonts.SystemFontFamilies;
            }
        }

        public IEnumerable<int> AvailableFontSizes
        {
            get
            {
                // Yields the sizes -1 through 40, both inclusive: i starts at -2 and is
                // incremented before each yield, so the last pass sees i = 39 and yields 40.
                for (var i = -2; i < 40;)
                    yield return ++i;
            }
        }

        /// <summary>
        /// Static property-changed callback: the sender is cast to the ribbon so the change reaches
        /// the instance.
        /// </summary>
        private static void OnFontFamilyChanged(object item, DependencyPropertyChangedEventArgs a)
        {
            ((DesignModeRibbon)item).ApplyFontFamily();
        }

        private static void OnFontWeightChanged(object item, DependencyPropertyChangedEventArgs a)
        {
            ((DesignModeRibbon)item).ApplyFontWeight();
        }

        private static void OnFontStyleChanged(object item, DependencyPropertyChangedEventArgs a)
        {
            ((DesignModeRibbon)item).ApplyFontStyle();
        }

        private void RefreshFontSelection()
        {
            this.UpdateSelectedFontFamily();
        }

        private void RefreshFontSize()
        {
            this.UpdateSelectedFontSize();
        }

        private void ApplyFontSizeToField()
        {
            // Only a control field carries font sizes; any other content leaves FontSize as it
            // was.
            var selected = (this.Content as VelrinexControlField);
            if (selected == null)
                return;
            var selectedPart = Data.Selected;
            if (selectedPart == VelrinexDetailViewEx.DesignModeRibbon.EditPart.Label)
                FontSize = selected.Label_FontSize.ToString(CultureInfo.InvariantCulture);
            else if (selectedPart == VelrinexDetailViewEx.DesignModeRibbon.EditPart.InputField)
                FontSize = selected.Inputfield_FontSize.ToString(CultureInfo.InvariantCulture);
            else
                FontSize = selected.FontSize.ToString(CultureInfo.InvariantCulture);
        }

        private void RefreshSelectedEditPart()
        {
            this.UpdateSelectedEditPart();
        }

        public void UpdateRibbonCommands()
        {
            // Each command is re-queried so the ribbon buttons enable or disable as the selection
            // changes.
            BoldCommand.RaiseCanExecuteChanged();
            ItalicCommand.RaiseCanExecuteChanged();
            UnderlineCommand.RaiseCanExecuteChanged();
            IncreaseFontSizeCommand.RaiseCanExecuteChanged();
            DecreaseFontSizeCommand.RaiseCanExecuteChanged();
            SetFontSizeCommand.RaiseCanExecuteChanged();
            SetFontFamilyCommand.RaiseCanExecuteChanged();
            SetForegroundCommand.RaiseCanExecuteChanged();
            // The edit flag follows the same test that gates the commands, so editing is enabled
            // exactly when the commands can run.
            IsEditEnabled = IsControlField();
            SetBackgroundCommand.RaiseCanExecuteChanged();
            UpdateSelectionInfo();
        }

        public void EnableFullPathForFields()
        {
            // A null or empty selection is a no-op.
            if (this.SelectedElements == null || !this.SelectedElements.Any())
                return;
            // OfType skips selected items that are not control fields.
            foreach (var control in this.SelectedElements.OfType<VelrinexControlField>())
            {
                control.ShowFullPath = true;
            }
        }

        public void DisableFullPathForFields()
        {
            if (this.SelectedElements == null || !this.SelectedElements.Any())
                return;
            foreach (var control in this.SelectedElements.OfType<VelrinexControlField>())
            {
                control.ShowFullPath = false;
            }
            // Selected layout groups are handled too, after the directly selected fields.
            foreach (var layout in this.SelectedElements.OfType<DevExpress.Xpf.LayoutControl.LayoutGroup>())
                DisableFieldsForLayoutGroup(layout);
        }

        internal void EnableFieldsForLayoutGroup(DevExpress.Xpf.LayoutControl.LayoutGroup layout)
        {
            // Only the group's direct children are visited; fields inside nested groups are left
            // unchanged.
            foreach (var control in layout.Children.OfType<VelrinexControlField>())
            {
                control.ShowFullPath = true;
            }
        }
    }
}
