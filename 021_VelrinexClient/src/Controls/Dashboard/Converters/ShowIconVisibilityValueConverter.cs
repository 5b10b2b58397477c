/*
 * Turns a bound SettingObjectModel into a WPF Visibility. Convert picks a numeric key by the
 * model's SettingType and passes it to GetVisibility. The icon shows only when the Holder049 check
 * on that key passes; otherwise the type is logged and the icon collapses. Any other input stays
 * visible, and the converter works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class ShowIconVisibilityValueConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The as-cast yields null for a null or non-model value, which skips every branch and
            // reaches the Visible fallback.
            var settingModel = value as SettingObjectModel;
            if (settingModel != null)
            {
                // This check runs first, so a named SettingType member with the zero value takes
                // this key instead of its own branch below.
                if (settingModel.Type == default(SettingType))
                {
                    return GetVisibility(settingModel, 42450);
                }

                if (settingModel.Type == SettingType.FILTERS)
                {
                    return GetVisibility(settingModel, 42678);
                }
                
                if (settingModel.Type == SettingType.REPORTS)
                {
                    return GetVisibility(settingModel, 42754);
                }

                if (settingModel.Type == SettingType.VARIABLES)
                {
                    return GetVisibility(settingModel, 42830);
                }
                
                if (settingModel.Type == SettingType.PIVOTGRID)
                {
                    return GetVisibility(settingModel, 42906);
                }

                if (settingModel.Type == SettingType.GRID)
                {
                    return GetVisibility(settingModel, 43058);
                }

                if (settingModel.Type == SettingType.DASHBOARDS)
                {
                    return GetVisibility(settingModel, 42526);
                }
                
                if (settingModel.Type == SettingType.DESKTOP_EXTENSIONS)
                {
                    return GetVisibility(settingModel, 42602);
                }
                
                if (settingModel.Type == SettingType.DETAILVIEW)
                {
                    return GetVisibility(settingModel, 42982);
                }
            }
            
            // A setting type without a branch here is never hidden.
            return Visibility.Visible;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private Object GetVisibility(SettingObjectModel settingModel, Int32 keyId)
        {
            // The key is resolved through SingletonHolder635 and the result is tested by Holder049
            // against Slot04; a true result keeps the icon.
            if (Holder049.anLZAN2gR(SingletonHolder635.anLZAN2gR(keyId, SingletonHolder635.SharedInstance1), Holder049.Slot04))
            {
                return Visibility.Visible;
            }

            // The log message joins the resolved text with the enum's name, so each hidden icon
            // records which setting kind it was.
            var message = SingletonHolder635.anLZAN2gR(43134, SingletonHolder635.SharedInstance1) + settingModel.Type;
            LogWriter.anLZAN2gR(this, message, null, SingletonHolder635.anLZAN2gR(43314, SingletonHolder635.SharedInstance1), LogWriter.WXeqWy0Gwl);

            return Visibility.Collapsed;
        }
    }
}
