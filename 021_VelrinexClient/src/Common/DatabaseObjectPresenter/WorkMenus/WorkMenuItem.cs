/*
 * A work-menu entry that is itself an ICommand and a change-notifying view model, running either a
 * wrapped command or a desktop extension's click action. Setting DefaultCommand subscribes to that
 * command's CanExecuteChanged, which calls RefreshCouldExecute unless an extension is attached.
 * RefreshCouldExecute re-evaluates CanExecute and raises this item's own CanExecuteChanged only
 * when the cached CouldExecute flag flips. Setting LuaExtension copies its tooltip, and its name
 * only when no command is set, then refreshes too.
 */
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using System;
using System.Windows.Input;

namespace Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus
{
    public class WorkMenuItem : NotifyPropertyChanged, ICommand
    {

        private string name = null;
        private string tooltip = null;
        private string icon = null;
        private bool canBeVisible;
        private ICommand firstCommand;
        private DesktopExtensionViewModel luaExtension = null;

        public string Name
        {
            // A null backing field reads as empty, so bindings never see null.
            get => name ?? string.Empty;
            private set
            {
                if (name == value)
                    return;
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Tooltip
        {
            get => tooltip ?? string.Empty;
            private set
            {
                if (tooltip == value)
                    return;
                tooltip = value;
                OnPropertyChanged(nameof(Tooltip));
            }
        }

        /// <summary>
        /// Key of the item's icon (see IconList); empty for an item without one.
        /// </summary>
        public string Icon
        {
            get => icon ?? string.Empty;
            private set
            {
                if (icon == value)
                    return;
                icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        public bool CanBeVisible
        {
            get => canBeVisible;
            set
            {
                if (canBeVisible == value)
                    return;
                canBeVisible = value;
                OnPropertyChanged(nameof(CanBeVisible));
            }
        }

        public ICommand DefaultCommand
        {
            get => firstCommand;
            set
            {
                if (firstCommand == value)
                    return;

                // The old command is unsubscribed first, so a replaced command can no longer
                // trigger refreshes of this item.
                if (firstCommand != null)
                    firstCommand.CanExecuteChanged -= cmd_CanExecuteChanged;

                firstCommand = value;

                if (firstCommand != null)
                    firstCommand.CanExecuteChanged += cmd_CanExecuteChanged;
                OnPropertyChanged(nameof(DefaultCommand));
            }
        }

        private void cmd_CanExecuteChanged(object sender, EventArgs e)
        {
            // With an extension attached, CanExecute ignores the command, so its changes cannot
            // alter the result.
            if (HasLuaExtension)
                return;

            RefreshCouldExecute();
        }

        public DesktopExtensionViewModel LuaExtension
        {
            get => luaExtension;
            set
            {
                if (luaExtension == value)
                    return;
                luaExtension = value;
                // IsLuaExtension needs DefaultCommand to be null, so an item built with a command
                // keeps its own name.
                if (IsLuaExtension)
                    Name = luaExtension.Name;
                // Clearing the extension sets the tooltip to null, which the getter shows as
                // empty.
                Tooltip = luaExtension?.Tooltip;
                RefreshCouldExecute();
                OnPropertyChanged(nameof(LuaExtension));
            }
        }

        public bool HasLuaExtension => LuaExtension != null;
        public bool IsLuaExtension => HasLuaExtension && DefaultCommand == null;

        public WorkMenuItem()
        {
            // Items start visible; CouldExecute still starts false until the first refresh.
            canBeVisible = true;
        }

        /// <summary>
        /// An entry of a work menu: its name, icon key and the command it runs.
        /// </summary>
        public WorkMenuItem(string name, string icon, ICommand command)
            : this()
        {
            Name = name;
            Icon = icon;
            // Assigning the command subscribes to it but does not refresh, so CouldExecute stays
            // false until RefreshCouldExecute runs.
            DefaultCommand = command;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // Visibility is checked first. CanExecute reads it on every call, but CouldExecute
            // only catches up on the next refresh.
            if (!CanBeVisible)
                return false;

            if (HasLuaExtension)
                return true;

            // An item with neither an extension nor a command cannot execute.
            return DefaultCommand?.CanExecute(parameter) ?? false;
        }

        public void Execute(object parameter)
        {
            if (HasLuaExtension)
            {
                // The extension's action takes precedence and ignores the parameter.
                var action = LuaExtension.ClickAction;
                if (action != null)
                {
                    action();
                    return;
                }

                // With no action, the call is logged and ends here, without falling back to
                // DefaultCommand.
                this.LogWarning("The desktop extension of this menu item has no action to execute.", null, nameof(Execute));
                return;
            }

            DefaultCommand?.Execute(parameter);
        }

        private bool couldExecute;

        public bool CouldExecute
        {
            get => couldExecute;
            private set
            {
                if (couldExecute == value)
                    return;
                couldExecute = value;
                OnPropertyChanged(nameof(CouldExecute));
            }
        }

        /// <summary>
        /// Returns whether the cached flag changed. Example: CouldExecute is false and CanExecute
        /// gives true, so the flag becomes true, the event fires and the call returns true. A
        /// second call finds no change, fires nothing and returns false.
        /// </summary>
        public bool RefreshCouldExecute()
        {
            var res = CanExecute(null);
            if (CouldExecute != res)
            {
                CouldExecute = res;

                // The handler is copied to a local, so the null check and the invoke act on the
                // same delegate.
                var cmd = CanExecuteChanged;
                if (cmd != null)
                    cmd.Invoke(this, EventArgs.Empty);

                return true;
            }
            return false;
        }

        /// <summary>
        /// The list design's entry of the icon the item stands for; null when none names it.
        /// </summary>
        public Newtonsoft.Json.Linq.JContainer LuaButtonJson { get; set; }
    }
}
