using System;
using System.Collections.Generic;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The layouts the desktop's lists saved last, by the list's object name. VelrinexGrid.SaveSetting
    /// puts a layout here after it handed it to the server; the cache lives as long as the desktop.
    /// </summary>
    public class GridLayoutCache
    {
        private readonly Dictionary<string, string> layouts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Keeps <paramref name="layout"/> as the layout of <paramref name="objectName"/>, replacing the one
        /// kept before.
        /// </summary>
        public void SetLayout(string objectName, string layout)
        {
            lock (layouts)
            {
                layouts[objectName] = layout;
            }
        }
    }
}
