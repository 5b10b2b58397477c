/*
 * Dispatches clicks from desktop command buttons to their handlers. The click handler reads the
 * clicked VelrinexCommand's MethodFullName and compares it with a fixed set of string keys. Each
 * matching key calls Exec with one ButtonMethods member and one handler method of this control. A
 * key that matches no case falls through the switch and has no effect. Any exception thrown
 * synchronously during the cast, the key lookup or the Exec call is caught and passed to LogError,
 * so a failing command does not escape the click event.
 */
namespace Velrinex.Client.Windows.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Common.Logging;
    using Velrinex.Client.Common.IO;
    using Velrinex.Client.Common.PluginAttribute;
    using Velrinex.Client.Common.Utils;
    using Velrinex.Client.Windows.Basics;
    using Velrinex.Client.Windows.Controls.Desktop;
    using Velrinex.Client.Windows.Helpers;
    using Velrinex.Types;
    using Newtonsoft.Json;

    /// <summary>
    /// VelrinexDesktop
    /// </summary>
    /// <seealso cref="UserControl" />
    public partial class VelrinexDesktop : UserControl, IWpfParent
    {
        #region "Methods"

        /// <summary>
        /// Handles the Click event of the ButtonMethod control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ButtonMethod_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only VelrinexCommand senders carry a command key; a click routed from any other
                // element is ignored without logging.
                VelrinexCommand mButton = sender as VelrinexCommand;
                if (mButton == null)
                {
                    return;
                }

                // The key is matched by exact, case-sensitive string equality, as a C# switch on
                // string does, so a key that differs only in letter case does not match; a null
                // MethodFullName matches no case, and the method returns without doing anything.
                string mKey = mButton.MethodFullName;

                // The order of the cases does not matter, because C# rejects duplicate case
                // labels, so each key reaches exactly one branch.
                switch (mKey)
                {
                    case "418A22558D31E151C48E94A6538F4AA9":
                        // Each case passes Exec a ButtonMethods entry together with a handler, and
                        // that pairing alone decides what runs for the key; to rebind a button,
                        // change the pair here rather than the key.
                        this.Exec(this.ButtonMethods.CreateNewMethod, this.RunBackgroundWork);
                        break;

                    case "74251C847B9867BE105543249496A351":
                        this.Exec(this.ButtonMethods.CreateNewMethodWithParameters, this.StartDeferredWork);
                        break;

                    case "8189495036AE58ECB0D4DDF9C193AEDC":
                        this.Exec(this.ButtonMethods.CloneMethod, this.CloneMethod);
                        break;

                    case "A77CE837723BBBEC336F269601192713":
                        this.Exec(this.ButtonMethods.SaveMethod, this.SaveAsync);
                        break;

                    case "C4E2C036037EBF08FF0B5B38E56ADC63":
                        this.Exec(this.ButtonMethods.DeleteMethod, this.DeleteAsync2);
                        break;

                    case "FC4C66FED2B072D961888588F2AD21CB":
                        this.Exec(this.ButtonMethods.SaveMethodAndClean, this.UpdateAsync);
                        break;

                    case "21C6D2C5E0E8516F5F11A620BE531CEE":
                        this.Exec(this.ButtonMethods.MethodDependencies, this.ReloadAsync2);
                        break;

                    case "8D9E3861C930FA9CDC968E52F092FA05":
                        this.Exec(this.ButtonMethods.ExecuteMethod, this.ProcessAsync);
                        break;

                    case "E5C53592E78719C20BCF0597BC9AC722":
                        this.Exec(this.ButtonMethods.ExecuteMethodInBrowser, this.HandleAsync);
                        break;

                    case "1947095545F96F96D6557BD2C8832A93":
                        this.Exec(this.ButtonMethods.AddTab, this.FetchParentAsync);
                        break;

                    // Copy
                    case "CD71AFF96C8A7E0F928D0314AE8EB131":
                        this.Exec(this.ButtonMethods.CopyToClipboard, this.CopyToClipboard);
                        break;

                    // Select All
                    case "820952E9589B8CE210DA0B9B85085F7A":
                        this.Exec(this.ButtonMethods.SelectAll, this.SelectAll);
                        break;

                    // ToExcel
                    case "FF351D4C12233991BA9726B9FFECA178":
                        this.Exec(this.ButtonMethods.ExportExcel, this.ExportExcel);
                        break;

                    case "3290CA88900A39B871926A8D7A5B3B5D":
                        this.Exec(this.ButtonMethods.ExportCSV, this.RunChainedTasks);
                        break;

                    case "3A72F9C08EFAFDB1454AA4750825F713":
                        this.Exec(this.ButtonMethods.GoToDocumentation, this.OpenEMailComposer);
                        break;

                    case "2CC7ABEDE0CBD5E8B14D4F75B2FFD2BA":
                        this.Exec(this.ButtonMethods.GoBack, this.FinishTaskWork);
                        break;

                    case "161B5112BC6A16BFA5E351A2A68D8B24":
                        this.Exec(this.ButtonMethods.GoForward, this.StartDelayedWork);
                        break;

                    // This key uses the same ButtonMethods member, GoToDocumentation, as an
                    // earlier case, so the two keys differ only in the handler passed to Exec.
                    case "77B26DB321D8F5D3619409AC663B9F57":
                        this.Exec(this.ButtonMethods.GoToDocumentation, this.ActivateDetailView);
                        break;

                    case "3EA64F643300D98F2D4725A248836ACF":
                        this.Exec(this.ButtonMethods.ExecuteSQL, this.SendEMail);
                        break;

                    case "ADFDC2FE1B4C05726C3785727EC456B3":
                        this.Exec(this.ButtonMethods.Help, this.LoadDataAsync);
                        break;

                    case "6C882A5656A97ACD0692D4F4CAE3AD40":
                        // A key that matches none of the cases above leaves the switch without a
                        // default branch, so the click is ignored and nothing is logged.
                        this.Exec(this.ButtonMethods.AddMethodSearchTab, this.RefreshAsync);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the exception and the fixed label reach LogError, so the log does not show
                // which key or sender was being dispatched when the failure happened.
                this.LogError(ex, "Method exec");
            }
        }

        #endregion
    }
}
