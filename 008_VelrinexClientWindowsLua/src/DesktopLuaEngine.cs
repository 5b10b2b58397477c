using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Windows.Helpers;

using System;
using System.Runtime.CompilerServices;

namespace Velrinex.Client.Windows.Lua
{
    public class DesktopLuaEngine : BasicLuaEngine
    {
        private static readonly Type ownType = typeof(DesktopLuaEngine);

        protected DesktopLuaEngine(LuaFactory luaFactory, VelrinexDesktop? desktop = null, String desktopHeader = "")
                : base(luaFactory, desktop, desktopHeader)
        {
        }

        public static LuaEngine CreateInstance(IParent? parentDesktop, String caption, LuaFactory luaFactory)
        {
            VelrinexDesktop? velrinexDesktop = parentDesktop as VelrinexDesktop;

            // Only a VelrinexDesktop gets a DesktopLuaEngine. Other hosts fall back to the
            // factory's own engine.
            if (velrinexDesktop != null)
                return new DesktopLuaEngine(luaFactory, velrinexDesktop, caption);
            if (parentDesktop is IWpfParent iwpfParent)
                return luaFactory.CreateInstance(iwpfParent, caption);
            // A host that is not WPF is still served, but it is logged with a stack trace so the
            // caller can be found.
            if (parentDesktop != null)
            {
                Log.Error(ownType, "Parent desktop did not implement IWpfParent\n", new ForStackTraceException());
                return luaFactory.CreateInstance(parentDesktop, caption);
            }
            else
                return luaFactory.CreateInstance((IWpfParent?)null, caption);
        }

        public new VelrinexDesktop? Desktop
        {
            // Throws InvalidCastException if the base desktop is an IWpfParent that is not a
            // VelrinexDesktop.
            get { return (VelrinexDesktop?)((BasicLuaEngine)this).Desktop; }
        }

        /// <summary>
        /// The desktop page the script's forms are shown in: LuaForm.Show opens a child page of the
        /// engine's desktop for the first form and keeps it here; later forms go into the same
        /// page's container, and closing a form closes its container there.
        /// </summary>
        public VelrinexDesktop? RootLuaObject { get; set; }

        public new VelrinexDesktop? LuaDesktop
        {
            get { return (VelrinexDesktop?)((BasicLuaEngine)this).LuaDesktop; }
            set { ((BasicLuaEngine)this).LuaDesktop = value; }
        }

        /// <summary>
        /// The order matters: the engine attaches first, then mirrors the running state onto the
        /// desktop, subscribes to closing so it can detach, and only then starts the script.
        /// </summary>
        protected override void OnLuaDesktopSet()
        {
            OnLuaDesktopChanged();
            // The base is assumed to raise this only after LuaDesktop holds a non-null
            // VelrinexDesktop.
            LuaDesktop!.IsScriptRunning = IsRunning;
            LuaDesktop.CloseDesktop += LuaDesktop_CloseDesktop;
            StartDesktopScript();
        }

        /// <summary>
        /// The desktop page the engine was given becomes the page of the script's forms: it shows
        /// a Lua container, and the script's first form (LuaForm.Show) goes into it.
        /// </summary>
        private void StartDesktopScript()
        {
            RootLuaObject = LuaDesktop;
            LuaDesktop!.LoadContainerAsync().ResultOnUi();
        }

        private void LuaDesktop_CloseDesktop(object sender, CloseDesktopEventArgs e)
        {
            OnLuaDesktopClosed();
        }

        public static void LogWrongEngine(object sender, ILuaEngine? engine, [CallerMemberName] String? callerMemberName = null)
        {
            // A null engine is logged with an empty type name.
            String engineType = engine?.GetType().ToString() ?? "";
            Log.Error(sender, "Sender tries to execute sctipt engine " + engineType + $" expected engine of type {typeof(DesktopLuaEngine)}", new ForStackTraceException(), method: callerMemberName);
        }
    }
}
