/*
 * Lets plugins drive the detail view through three handlers. The first two build a record filter
 * from resource-supplied field names and a value from the caller, start an operation, then await
 * the database browse with this control as the target, logging before and after. The third
 * rebuilds the field editor's controls.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDesktopUserControlWithSettings
    {
        #region Browseview and DetailView Events
        /// <summary>
        /// Loads the records whose in_I_infobez field equals the given document value, after
        /// resolving the object name through the parent container's connector.
        /// </summary>
        [UsedByPluginsAttribute]
        public async Task OnAutliresolveDocument(string fromObjectName, string document)
        {
            // The object name sits between two resource strings. The third argument is the same
            // resource string that names the operation below, which ties the log entries to that
            // operation.
            this.LogDebug(string.Concat(NameLookup.GetString(224158, NameLookup.ResourceSet), fromObjectName, NameLookup.GetString(28676, NameLookup.ResourceSet)), null, NameLookup.GetString(224218, NameLookup.ResourceSet));
            cFilter theFilter = new cFilter();
            // The first comparison is given no conjunction. Every later comparison is joined with
            // AND.
            theFilter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(224278, NameLookup.ResourceSet), eFieldComparison.Unequal, NameLookup.GetString(224308, NameLookup.ResourceSet)));
            theFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "in_I_infobez", eFieldComparison.Equal, document));
            // The resolved name replaces the parameter, so both the browse and the closing log use
            // it.
            fromObjectName = this.ParentContainer.Connector.ResolveObjectName(fromObjectName, NameLookup.GetString(98140, NameLookup.ResourceSet));
            this.BeginOperation(NameLookup.GetString(224218, NameLookup.ResourceSet));
            // If Browseview throws, the closing debug log below is skipped.
            await this.database.Browseview(this, fromObjectName, theFilter, string.Empty, true);
            this.LogDebug(string.Concat(NameLookup.GetString(224158, NameLookup.ResourceSet), fromObjectName, NameLookup.GetString(177484, NameLookup.ResourceSet)), null, NameLookup.GetString(224218, NameLookup.ResourceSet));
        }

        /// <summary>
        /// Loads the records for a contact. The name is passed to the browse exactly as received,
        /// with no connector resolution.
        /// </summary>
        [UsedByPluginsAttribute]
        public async Task OnAutoresolveKdnr(string fromObjectName, string contact)
        {
            this.LogDebug(string.Concat(NameLookup.GetString(224158, NameLookup.ResourceSet), fromObjectName, NameLookup.GetString(28676, NameLookup.ResourceSet)), null, NameLookup.GetString(224384, NameLookup.ResourceSet));
            cFilter theFilter = new cFilter();
            theFilter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(224278, NameLookup.ResourceSet), eFieldComparison.Unequal, NameLookup.GetString(224308, NameLookup.ResourceSet)));
            // Together with the next comparison, this adds two fixed conditions that the document
            // handler lacks: one field must equal false and another must equal 0.
            theFilter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(224444, NameLookup.ResourceSet), eFieldComparison.Equal, false));
            theFilter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(224464, NameLookup.ResourceSet), eFieldComparison.Equal, 0));
            // The caller's contact value is joined with AND.
            theFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.GetString(199122, NameLookup.ResourceSet), eFieldComparison.Equal, contact));
            this.BeginOperation(NameLookup.GetString(224384, NameLookup.ResourceSet));
            await this.database.Browseview(this, fromObjectName, theFilter, string.Empty, true);
            this.LogDebug(string.Concat(NameLookup.GetString(224158, NameLookup.ResourceSet), fromObjectName, NameLookup.GetString(177484, NameLookup.ResourceSet)), null, NameLookup.GetString(224384, NameLookup.ResourceSet));
        }

        /// <summary>
        /// Plugins call this to rebuild the field editor's controls in place.
        /// </summary>
        [UsedByPluginsAttribute]
        public async Task OnRepopulateControls()
        {
            // The field editor exists only when databaseConnectionOrQuery is a
            // VelrinexControlField; for any other value, or null, the method returns without doing
            // anything.
            VelrinexControlField theControlField = this.databaseConnectionOrQuery as VelrinexControlField;
            if (theControlField != null)
                await theControlField.RepopulateControls();
        }
        #endregion
    }
}
