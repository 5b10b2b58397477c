/*
 * Extends the DevExpress grid FormatCondition with a settable Guid string, which
 * ToGridFormatCondition copies from the source condition.
 */
using DevExpress.Xpf.Grid;
using System;

namespace Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition
{
    public class DevExpressFormatConditionWithGuid : DevExpress.Xpf.Grid.FormatCondition
    {
        private string _Guid;

        public string Guid
        {
            get => _Guid;
            set
            {
                _Guid = value;
            }
        }
    }
}
