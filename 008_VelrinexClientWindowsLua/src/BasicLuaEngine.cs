/*
 * Wraps the base LuaEngine so that its desktop is typed as an IWpfParent. The constructor and
 * CreateInstance pass the factory, the optional host and the header straight to the base. Desktop
 * and LuaDesktop cast the base values back to IWpfParent.
 */
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Lua;

using System;

namespace Velrinex.Client.Windows.Lua
{
    public class BasicLuaEngine : LuaEngine
    {
        protected BasicLuaEngine(LuaFactory luaFactory, IWpfParent?     desktop       = null,
                                                        String          desktopHeader = "")
                : base(luaFactory, desktop, desktopHeader)
        {
        }

        /// <summary>
        /// Protected, so only this class and its subclasses can build a plain BasicLuaEngine;
        /// without a header the empty string is passed.
        /// </summary>
        protected static BasicLuaEngine CreateInstance(LuaFactory      luaFactory,
                                                       IWpfParent?     desktop = null,
                                                       String          desktopHeader = "")
        {
            return new BasicLuaEngine(luaFactory, desktop, desktopHeader);
        }

        public IWpfParent? Desktop
        {
            // The cast throws if the base holds a desktop that is neither null nor an IWpfParent.
            get { return (IWpfParent?)base.Desktop; }
        }

        /// <summary>
        /// The form the script shows (set by LuaForm.Show); elements sized in percent follow its
        /// size changes.
        /// </summary>
        public Velrinex.Client.Windows.Lua.Controls.LuaForm? Form { get; set; }

        public IWpfParent? LuaDesktop
        {
            get { return (IWpfParent?)base.LuaDesktop; }
            set { base.LuaDesktop = value; }
        }
    }
}
