/*
 * Two plain data holders for the desktop: one carries a load time, a top-level flag and a related
 * element name for an icon set, the other names a selected object.
 */
using Velrinex.Client.Windows.Controls.PivotGrid;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media.Animation;

namespace Velrinex.Client.Windows.Controls.Desktop
{
    public class IconSetProperties
    {
        public DateTime DateLoaded { get; private set; }
        public bool TopLevel { get; private set; }
        public string RelatedUIElementName { get; private set; }
    }
    public class ObjectSelectionData
    {
        public string ObjectName { get; set; }
        public string Guid { get; set; }

        public string DesktopHeaderBackup { get; set; }
    }
}
