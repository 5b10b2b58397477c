/*
 * A user control lets Lua scripts open web pages: a navigation request becomes an optional
 * dictionary of HTTP headers, which goes to the inner WebView together with the URL. Headers come
 * from the connector's session identifier, from a Lua table holding one name/value pair, or from a
 * table of such pairs.
 */
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.Controls.Lua;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// Interaktionslogik für LuaWebView.xaml
    /// </summary>
    public partial class LuaWebView : UserInterfaceElement, IWebView
    {
        private readonly string _sessionGuidHeaderName = "Munxio-Session-Guid";
        public string SessionGuidHeaderName { get { return _sessionGuidHeaderName; } }

        public LuaWebView(ILuaEngine engine) : base(engine as Velrinex.Client.Windows.Controls.Lua.LuaEngine)
        {

            this.InitializeComponent();
            // Binds the XAML root to this control so its bindings resolve against this instance's
            // properties.
            WebRoot.DataContext = this;
        }

        public bool NavigateToUrl(string url, bool sendSessionGuid = false, object customHeaders = null)
        {
            Dictionary<string, string> cHeaders = null;
            // The dictionary is created only when a header source is given; otherwise null is
            // passed to the inner WebView.
            if (sendSessionGuid || customHeaders != null)
                cHeaders = new Dictionary<string, string>();

            if (sendSessionGuid)
            {
                cHeaders.Add(this.SessionGuidHeaderName, this.Engine.Connector.SessionGUID);
            }

            if (customHeaders != null)
            {
                var luaTable = Velrinex.Client.Windows.Controls.Lua.LuaEngine.ConvertToILuaTable(customHeaders);
                if (luaTable.Keys.Count >= 1)
                {
                    // Example: the table {"X-Key", "v"} has a string first element and two keys,
                    // so it adds the header X-Key: v. A string-led table of any other size adds
                    // nothing.
                    if (luaTable[1] is string)
                    {
                        //a table of two elements is a single header: first element is the key, second the value
                        if (luaTable.Keys.Count == 2)
                        {
                            cHeaders.Add(Convert.ToString(luaTable[1]),
                                Convert.ToString(luaTable[2]));
                        }
                    }


                    //elements are tables
                    if (Velrinex.Client.Windows.Controls.Lua.LuaEngine.IsLuaTable(luaTable[1]))
                    {
                        // Example: {{"A","1"},{"B","2"}} yields headers A and B. Entries that are
                        // not tables, or lack exactly two keys with a string first, are skipped.
                        var luaElements = luaTable.Keys.Cast<object>()
                          .Select(key => luaTable[key])
                          .Where(Velrinex.Client.Windows.Controls.Lua.LuaEngine.IsLuaTable)
                          .Select(Velrinex.Client.Windows.Controls.Lua.LuaEngine.ConvertToILuaTable)
                          .Where(element => element.Keys.Count == 2 && element[1] is string);
                        foreach (var element in luaElements)
                        {
                            // Dictionary.Add throws if a header name was already added, including
                            // the session header's name.
                            cHeaders.Add(Convert.ToString(element[1]),
                              Convert.ToString(element[2]));
                        }
                    }
                }
            }

            return WebView.NavigateToUrl(url, cHeaders);
        }

        /// <summary>
        /// Maps the interface's Tag onto the inherited Tag so both refer to one value.
        /// </summary>
        object IUserInterfaceElement.Tag { get { return base.Tag; } set { base.Tag = value; } }
    }
}
