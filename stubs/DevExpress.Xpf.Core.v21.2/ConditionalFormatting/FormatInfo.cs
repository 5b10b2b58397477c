// Stand-in for the WPF control suite's description of a predefined format (see
// DevExpress.Xpf.Core.v21.2.csproj): a freezable record of the format and its texts.
using System;
using System.Windows;

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public class FormatInfo : Freezable
    {
        public string Description { get; set; }

        public string Group { get; set; }

        public string FormatName { get; set; }

        public string DisplayName { get; set; }

        public object Format { get; set; }

        public Func<object, bool> GetCheckEnabled { get; set; }

        protected override Freezable CreateInstanceCore() => new FormatInfo();
    }
}
