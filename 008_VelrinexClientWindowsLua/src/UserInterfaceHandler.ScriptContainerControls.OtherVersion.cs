/*
 * Creates the Lua-facing user interface elements of the desktop client, each bound to one shared
 * Lua engine. RegisterScriptContainer stores the container's engine in a field, and every factory
 * method passes that field to the control it builds, so until registration runs they pass null. It
 * also opens the container window, offers a yes/no question as a number, and builds readers that
 * step through Lua tables.
 */
using System;
using System.Windows;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Windows.Controls.LuaContainer;
using Velrinex.Client.Windows.Lua.Controls;
using NLua;
using Basics = global::Velrinex.Client.Windows.Basics;
using DevExpress.Xpf.Core;

namespace Velrinex.Client.Windows.Lua
{
    public partial class UserInterfaceHandler : IUserInterface
    {
        DesktopLuaEngine luaEngine;

        public void RegisterScriptContainer(LuaScriptContainer container)
        {
            // Each registration overwrites the field, so controls built later use the engine of
            // the most recent container.
            this.luaEngine = container.LuaEngine as DesktopLuaEngine;

            async void RegisterScriptContainerMethod()
            {
                await LuaContainerWindow.Show<LuaContainerWindow, LuaContainerViewModel>(luaEngine.Environment, container, false, true, WindowLocation.Automatic);
            }

            // The async local function returns at its first await, so registration goes on without
            // waiting for the window to be shown.
            RegisterScriptContainerMethod();
        }

        public double ShowWarningWithYesNo(string description, string questionText, string infoText)
        {
            // Lua receives a number, not a dialog result: 1.0 when the user picks Yes and 0.0 for
            // any other outcome.
            return MessageBox.Show(questionText, DevExpress.Xpf.Core.DialogButtons.YesNo, string.Empty,
                MessageBoxImage.Question, Basics.Controls.Localization.Strings.General.Yes,
                Basics.Controls.Localization.Strings.General.No, infoText,
                description, null, false) == System.Windows.MessageBoxResult.Yes ? 1.0 : 0.0;
        }

        public IButton Button(string text)
        {
            LuaButton button = new LuaButton(luaEngine);

            button.Text = text;

            return button;
        }

        public ICheckBox CheckBox()
        {
            return new LuaCheckBox(luaEngine);
        }

        public IForm Form(IUserInterfaceElement element, bool showMaximised)
        {
            var form = new LuaForm(luaEngine);

            form.Element = element;
            form.ShowMaximised = showMaximised;

            return form;
        }

        /// <summary>
        /// The returned function ignores its string argument and uses only how often it was called.
        /// Three calls read entries 0, 1 and 2, because the captured index increments after each
        /// read.
        /// </summary>
        internal static Func<string, double> NumberReader(object table)
        {
            int index = 0;

            return field => new VelrinexLuaTable(table as LuaTable).AsEnumerable<double>()[index++];
        }

        internal static void ColumnReaders(object numberTable, object alignmentTable, out Func<string, double> readNumber, out Func<string, System.Windows.HorizontalAlignment> readAlignment)
        {
            // Each reader keeps its own index, so every call advances only that reader and
            // returns the next entry of its own table.
            int numberIndex = 0;
            int alignmentIndex = 0;

            // Both lambdas wrap their table again on every call rather than once.
            readNumber = field => new VelrinexLuaTable(numberTable as LuaTable).AsEnumerable<double>()[numberIndex++];
            readAlignment = field => new VelrinexLuaTable(alignmentTable as LuaTable).AsEnumerable<System.Windows.HorizontalAlignment>()[alignmentIndex++];
        }

        public ILabel Label(string text)
        {
            LuaLabel label = new LuaLabel(luaEngine);

            label.Text = text;

            return label;
        }

        public IListBox ListBox()
        {
            return new LuaListBox(luaEngine);
        }

        public IMultiLine MultiLine()
        {
            return new LuaMultiLine(luaEngine);
        }

        /// <summary>
        /// The four settings are copied onto the new field before it is returned.
        /// </summary>
        public INumberField NumberField(bool isEnabled, Common.Lua.UserInterface.LuaNumberType numberType, int nachKommastellen, int maximum)
        {
            LuaNumberField field = new LuaNumberField(luaEngine);

            field.IsEnabled = isEnabled;
            field.NumberType = numberType;
            field.NachKommastellen = nachKommastellen;
            field.Maximum = maximum;

            return field;
        }

        public IStackLayout StackLayout()
        {
            return new LuaStackLayout(luaEngine);
        }

        /// <summary>
        /// The column count goes to the layout constructor unchanged, with no check here.
        /// </summary>
        public IGridLayout GridLayout(int cols)
        {
            return new LuaGridLayout(luaEngine, cols);
        }
    }
}
