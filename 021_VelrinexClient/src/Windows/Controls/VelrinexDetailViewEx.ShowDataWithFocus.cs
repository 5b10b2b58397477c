/*
 * Loads the record into the detail view and lets callers wait for that loading to finish. Each
 * waiting method polls the pending-load count every 100 ms until it reaches zero, with no time
 * limit. The ShowData overloads first store the control to skip, then start the synchronous
 * ShowData overload, then wait.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Velrinex.Client.Windows.Controls {
  public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer {
    /// <summary>
    /// True while loads of the record or of its child objects are still to come.
    /// </summary>
    private bool HasBackgroundProcesses => pendingLoadCount > 0;

    public async Task ShowDataWithFocusAsync() {
      // If nothing is pending, this returns at once without yielding.
      while (HasBackgroundProcesses) {
        await Task.Delay(100);
      }
    }

    public async Task ShowDataWithFocus() {
      while (HasBackgroundProcesses) {
        await Task.Delay(100);
      }
    }

    public async Task ShowData(Control? showNotThisControl, bool bWithChildDatabaseObjects, bool showAttachedObjects = true) {
      // This is stored before ShowData runs, so that ShowData can read it during the same pass.
      this.showNotThisControl = showNotThisControl;
      ShowData(bWithChildDatabaseObjects, showAttachedObjects);

      // ShowData returns before its background loads finish, so the loop polls until
      // pendingLoadCount reaches zero.
      while (HasBackgroundProcesses) {
        await Task.Delay(100);
      }
    }


    public async Task ShowDataAsync(Control? showNotThisControl, bool bWithChildDatabaseObjects, bool showAttachedObjects = true) {
      this.showNotThisControl = showNotThisControl;
      ShowData(bWithChildDatabaseObjects, showAttachedObjects);

      while (HasBackgroundProcesses) {
        await Task.Delay(100);
      }
    }

    private async System.Threading.Tasks.Task WaitUntilIdleAsync()
    {
      // The delegate runs ShowData on the calling thread via RunSynchronously, so the await sees
      // an already finished task and rethrows any exception ShowData threw.
      System.Threading.Tasks.Task showTask = new System.Threading.Tasks.Task(delegate ()
      {
        this.ShowData(true, true);
      });
      showTask.RunSynchronously();
      await showTask;
    }

    private string ReplaceOrFallback(string fallback, string prefix, string suffix)
    {
      string result;
      // The prefix, marker and suffix are joined and trimmed, for example " a" and "b " give
      // "a%l%b".
      if (!(result = (prefix + "%l%" + suffix).Trim()).Equals(string.Empty))
      {
        return result;
      }
      return fallback;
    }
  }
}
