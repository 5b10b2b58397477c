using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Types;
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon.Primitives;
using System.Windows.Markup;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : IDatabaseObjectContainer, Velrinex.Forms.IDesktop
    {

        /// <summary>
        /// Refresh with options. It goes through Refresh rather than RefreshLogic and does
        /// not consult HandleAsFunctionHeader. Exceptions from the refresh propagate to the
        /// awaiting caller.
        /// </summary>
        public async Task RefreshWithArgs(bool forceRefresh = false, string selectedGuid = default, bool setColumns = false)
        {
            await Refresh(forceRefresh, selectedGuid, setColumns);
        }
    }
}
