/*
 * Builds a form field control in code and moves keyboard focus to whichever editor it holds.
 * InitializeComponent lays out a two-column grid: the left column stacks the caption, the required
 * marker and a rectangle, and the right column holds a bordered three-column grid with the
 * InputField border, the select-record button and its info text. Focus picks the first editor that
 * exists. The IFormDesignerControl size members pass designer values straight through to the
 * control's own layout size.
 */
using Microsoft.Win32;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexControlField.xaml
    /// </summary>
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, DefaultControls.ITransversableElement, DefaultControls.IFocusableElement
    {
        /// <summary>
        /// This declaration hides the inherited UIElement.Focus(), which returns bool, so a call
        /// through a UIElement or Control reference runs the base method instead. When every editor
        /// is null, nothing receives focus.
        /// </summary>
        public void Focus()
        {
            // Only the first non-null editor in this order receives focus, so the order sets which
            // editor wins when more than one exists.
            if (this.SelectionBoxValue != null)
            {
                // Selecting all before focusing lets the first keystroke replace the whole value.
                this.SelectionBoxValue.SelectAll();
                this.SelectionBoxValue.Focus();
            }
            else if (this.checkBox != null) this.checkBox.Focus();
            else if (this.passwordBox != null) this.passwordBox.Focus();
            else if (this.rtfBox != null) this.rtfBox.Focus();
            else if (this.textBoxWithButton != null) this.textBoxWithButton.Focus();
            else if (this.phoneBox != null) this.phoneBox.Focus();
            else if (this.ComboBoxValue != null)
            {
                // This uses the same select-all step as the selection box, so typing replaces the
                // combo box text.
                this.ComboBoxValue.SelectAll();
                this.ComboBoxValue.Focus();
            }
            else if (this.textBox != null)
            {
                this.textBox.SelectAll();
                this.textBox.Focus();
            }
            else if (this.syntaxEditor != null) this.syntaxEditor.Focus();
            else if (this.dateTimePicker != null) this.dateTimePicker.Focus();
        }





        /// <summary>
        /// Set once the field's parts are built, so InitializeComponent builds them only once.
        /// </summary>
        private bool ContentLoaded;

        /// <summary>
        /// Every part is created in code. No editor is placed inside InputField here, so that
        /// border is still empty when this method returns. Calling this again after the first time
        /// does nothing.
        /// </summary>
        public void InitializeComponent()
        {
            if (ContentLoaded)
            {
                return;
            }

            ContentLoaded = true;

            this.ColCaption = new ColumnDefinition();
            this.ColText = new ColumnDefinition();
            this.MyGrid = new Grid();
            this.MyGrid.ColumnDefinitions.Add(this.ColCaption);
            this.MyGrid.ColumnDefinitions.Add(this.ColText);

            this.ColLabel = new RowDefinition();
            this.ColHelpline = new RowDefinition();
            this.GridLabel = new Grid();
            this.GridLabel.RowDefinitions.Add(this.ColLabel);
            this.GridLabel.RowDefinitions.Add(this.ColHelpline);
            Grid.SetColumn(this.GridLabel, 0);

            this.labelCaption = new TextBlock();
            this.GridRequired = new TextBlock();
            this.LabelGrid = new Grid();
            this.LabelGrid.Children.Add(this.labelCaption);
            this.LabelGrid.Children.Add(this.GridRequired);
            this.GridLabel.Children.Add(this.LabelGrid);

            this.rectangle1 = new Rectangle();
            this.GridLabel.Children.Add(this.rectangle1);
            this.MyGrid.Children.Add(this.GridLabel);

            this.ColText2 = new ColumnDefinition();
            this.ColSelectRecord = new ColumnDefinition();
            this.ColSelectRecordInfo = new ColumnDefinition();
            this.GridTextBox = new Grid();
            this.GridTextBox.ColumnDefinitions.Add(this.ColText2);
            this.GridTextBox.ColumnDefinitions.Add(this.ColSelectRecord);
            this.GridTextBox.ColumnDefinitions.Add(this.ColSelectRecordInfo);

            this.InputField = new Border();
            Grid.SetColumn(this.InputField, 0);
            this.GridTextBox.Children.Add(this.InputField);

            this.ButtonSelectRecord = new Button();
            Grid.SetColumn(this.ButtonSelectRecord, 1);
            this.GridTextBox.Children.Add(this.ButtonSelectRecord);

            this.TextBlockSelectRecordInfo = new TextBlock();
            Grid.SetColumn(this.TextBlockSelectRecordInfo, 2);
            this.GridTextBox.Children.Add(this.TextBlockSelectRecordInfo);

            this.BorderMain = new Border();
            this.BorderMain.Child = this.GridTextBox;
            Grid.SetColumn(this.BorderMain, 1);
            this.MyGrid.Children.Add(this.BorderMain);

            this.Content = this.MyGrid;
        }

        /* ||||| WITDH |||||*/
        #region WIDTH

        double IFormDesignerControl.Width
        {
            // These explicit implementations forward the designer's size values straight to the
            // FrameworkElement layout properties.
            get => this.Width;
            set => this.Width = value;
        }


        double IFormDesignerControl.Height
        {
            get => this.Height;
            set => this.Height = value;
        }

        double IFormDesignerControl.MinWidth
        {
            get => this.MinWidth;
            set => this.MinWidth = value;
        }

        double IFormDesignerControl.MinHeight
        {
            get => this.MinHeight;
            set => this.MinHeight = value;
        }

        double IFormDesignerControl.MaxWidth
        {
            get => this.MaxWidth;
            set => this.MaxWidth = value;
        }

        double IFormDesignerControl.MaxHeight
        {
            get => this.MaxHeight;
            set => this.MaxHeight = value;
        }
        #endregion
    }
}
