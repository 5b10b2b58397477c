/*
 * Plain data holder with a settable header string, a default flag and an untyped tag object; it
 * has no behavior.
 */
using System.IO.Compression;
using System.Runtime.CompilerServices;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Common.Utils.Types
{
    public class DatabaseObjectContainerSettingType
    {
        public string Header { get; set; }
        public bool Default { get; set; }
        public object Tag { get; set; }
    }
}
