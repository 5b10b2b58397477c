/*
 * Reads a design template's text line by line for the first line containing a looked-up marker,
 * takes the line after it as a semicolon-separated list of variable names, and turns each
 * non-empty name into a replacement pair with a null value. GetDashboardVariables reads lines
 * synchronously and LoadDashboardVariables reads them asynchronously. Both pass the names to
 * templateValuesLoader and return its replacements list. Only the first marker found is used.
 */
using System.Data;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {

        /// <summary>
        /// Lines before the first one containing the marker are skipped. If the line after the
        /// marker does not start with the second looked-up prefix, scanning stops with no names and
        /// an empty list is returned.
        /// </summary>
        private async Task<List<Tuple<string, string>>> GetDashboardVariables(IObjectDesignSetting template)
        {
            var properties = new List<Tuple<string, string>>();
            var replacements = new List<Tuple<string, string>>();
            var aliasItems = new List<string>();
            using (var reader = new StringReader(template.Value))
            {
                string row;
                while ((row = reader.ReadLine()) != null)
                {
                    if (!row.Contains(NameLookup.anLZAN2gR(230896, NameLookup.SharedInstance1)))
                    {
                        continue;
                    }
                    var alias = reader.ReadLine();
                    if (!alias.StartsWith(NameLookup.anLZAN2gR(230934, NameLookup.SharedInstance1)))
                    {
                        break;
                    }
                    var aliasRow = alias;
                    // Drops the first 11 characters of the row and keeps the rest, so 11 leading
                    // characters followed by "A;;B;" leave "A;;B;".
                    alias = aliasRow.Substring(11, aliasRow.Length - 11);
                    var items = alias.Split(';', StringSplitOptions.None);
                    // StringSplitOptions.None keeps empty entries, so they are filtered here:
                    // "A;;B;" splits into "A", "", "B", "" and only A and B are added. Duplicate
                    // names are kept.
                    aliasItems.AddRange(items.Where(w => !string.IsNullOrEmpty(w)));
                    // Consumes the line after the names; its content is discarded before scanning
                    // ends.
                    reader.ReadLine();
                    break;
                }
            }
            // The properties list is created only to fill the loader's parameter; the result comes
            // from the replacements list alone.
            await templateValuesLoader(aliasItems, properties, replacements);
            return replacements;
        }

        /// <summary>
        /// Runs the same scan as GetDashboardVariables but reads with ReadLineAsync, giving the
        /// same result for the same template.
        /// </summary>
        private async Task<List<Tuple<string, string>>> LoadDashboardVariables(IObjectDesignSetting template)
        {
            var properties = new List<Tuple<string, string>>();
            var replacements = new List<Tuple<string, string>>();
            var aliasItems = new List<string>();
            using (var reader = new StringReader(template.Value))
            {
                string row;
                while ((row = await reader.ReadLineAsync()) != null)
                {
                    if (!row.Contains(NameLookup.anLZAN2gR(230896, NameLookup.SharedInstance1)))
                    {
                        continue;
                    }
                    var alias = await reader.ReadLineAsync();
                    if (!alias.StartsWith(NameLookup.anLZAN2gR(230934, NameLookup.SharedInstance1)))
                    {
                        break;
                    }
                    var aliasRow = alias;
                    alias = aliasRow.Substring(11, aliasRow.Length - 11);
                    var items = alias.Split(';', StringSplitOptions.None);
                    aliasItems.AddRange(items.Where(w => !string.IsNullOrEmpty(w)));
                    await reader.ReadLineAsync();
                    break;
                }
            }
            await templateValuesLoader(aliasItems, properties, replacements);
            return replacements;
        }

        /// <summary>
        /// Takes the dashboard variables the design names: each one becomes a replacement without a
        /// value of its own (as the design template's dashboard arguments do), which the label then
        /// fills from the design; the properties list is left as it is.
        /// </summary>
        private Task templateValuesLoader(List<string> aliasItems, List<Tuple<string, string>> properties, List<Tuple<string, string>> replacements)
        {
            // Names keep their template order, so "A" and "B" become (A, null) and (B, null).
            foreach (var alias in aliasItems)
            {
                replacements.Add(new Tuple<string, string>(alias, null));
            }
            // Nothing is awaited here, so the returned task is already complete.
            return Task.CompletedTask;
        }
    }
}
