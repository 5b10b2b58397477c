/*
 * Three async void methods each run a fixed sequence of calls against this control or its
 * selection and menu members inside a try block. Any exception goes to an error-logging call with
 * a numeric message argument, so it never leaves the method. Callers cannot await these methods,
 * so a failure shows only through those log calls.
 */
using Common.Logging;
using System;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings
{
    /// <summary>
    /// Interaction logic for SettingsBar.xaml
    /// </summary>
    public partial class SettingsBar : UserControl
    {
        private async void UpdateDefaultBarItems()
        {
            try
            {
                // These three awaited calls run strictly one after another. If any of them throws,
                // every later call in the block is skipped and only the catch runs.
                await Path2.Invoke(SelectionVariables, false, Path2.Seventeenth);
                await Path2.Invoke(SelectionFilter, false, Path2.Seventeenth);
                await Path2.Invoke(SelectionExpressionFields, false, Path2.Seventeenth);
                StateHolder092.Invoke(SettingsMenuPresenter, null, StateHolder092.Entry09_10);
                // These four calls are not awaited. Each passes this control and false, and they
                // differ only in the last argument.
                Maple.Invoke(this, false, Maple.Cached);
                Maple.Invoke(this, false, Maple.Shared);
                Maple.Invoke(this, false, Maple.Current);
                Maple.Invoke(this, false, Maple.Pending);
            }
            catch (Exception ex)
            {
                SingletonHolder753.Invoke(
                    this,
                    ex,
                    null,
                    true,
                    LogLevel.Error,
                    SingletonHolder635.Invoke(216314, SingletonHolder635.SharedInstance1),
                    SingletonHolder753.Slot298);
            }
        }

        private async void UpdateDefaultConversionButton()
        {
            try
            {
                await Juniper.Invoke(this, null, Juniper.Legacy);
            }
            catch (Exception ex)
            {
                // This catch reports through a different handler from the other two methods and
                // passes no LogLevel.
                ErrorLogger.Invoke(this, ex, SingletonHolder635.Invoke(227348, SingletonHolder635.SharedInstance1), ErrorLogger.ErrorCategory);
            }
        }

        private async void UpdateForeignLongDescriptorsButton()
        {
            try
            {
                await EventRelay.Invoke(this, null, false, EventRelay.Instance);
            }
            catch (Exception ex)
            {
                SingletonHolder753.Invoke(
                    this,
                    ex,
                    null,
                    true,
                    LogLevel.Error,
                    SingletonHolder635.Invoke(227414, SingletonHolder635.SharedInstance1),
                    SingletonHolder753.Slot298);
            }
        }
    }
}
