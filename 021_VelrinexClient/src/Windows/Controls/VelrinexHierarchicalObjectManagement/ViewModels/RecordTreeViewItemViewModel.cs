/*
 * Builds tree nodes for the records of one database object that are linked to each other through
 * ParentMSTRowGuid. GetRootRecords loads the rows whose parent is null as top-level nodes. When a
 * node loads its children, it queries the rows whose parent is its own Guid and then adds one
 * ChildObjectTreeViewItemViewModel per related database object. Each node passes its connector and
 * database object name on to the nodes it creates, so Refresh, Delete and further loading all
 * query the same table by the node's Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Interfaces;
using Velrinex.DataBinding;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.ViewModels;

public class RecordTreeViewItemViewModel : TreeViewItemViewModel
{
	/// <summary>
	/// Text placed between the icon guid and the name in every Caption; it comes from a resource
	/// lookup and is read once for all nodes.
	/// </summary>
	static readonly string CaptionSeparator = NameLookup.anLZAN2gR(5330, NameLookup.ResourceSet);

	string name;

	/// <summary>
	/// Not the parents name, this records name!
	/// </summary>
	public string Name
	{
		get => name;
		// Raises PropertyChanged only when the value actually changes, so assigning an equal
		// string does not refresh bindings.
		set { if (name != value) { name = value; OnPropertyChanged(); } }
	}

	string guid;

	/// <summary>
	/// Not the parents guid, this records guid!
	/// </summary>
	public string Guid
	{
		get => guid;
		set { if (guid != value) { guid = value; OnPropertyChanged(); } }
	}

	string caption;
	public string Caption
	{
		get => caption;
		set { if (caption != value) { caption = value; OnPropertyChanged(); } }
	}

	string databaseObjectName;
	/// <summary>
	/// DatabaseObjectName and Connector raise no change notification, unlike Name, Guid and
	/// Caption; every query in this class reads them, so they must be set before any load, refresh
	/// or delete.
	/// </summary>
	public string DatabaseObjectName
	{
		get => databaseObjectName;
		set { databaseObjectName = value; }
	}

	IServerConnector connector;
	public IServerConnector Connector
	{
		get => connector;
		set { connector = value; }
	}

	public RecordTreeViewItemViewModel(RecordTreeViewItemViewModel parent, bool lazyLoad)
		: base(parent, lazyLoad)
	{ }

	/// <summary>
	/// Fills Children in two steps: first the records whose parent is this record, then one node
	/// per related database object, all added together at the end.
	/// </summary>
	protected override async Task LoadChildren()
	{
		List<TreeViewItemViewModel> loadChildrenList = new();
		string parentGuid = Guid;

		ServerConnectorDataTable serverConnectorDataTable = new ServerConnectorDataTable(Connector, DatabaseObjectName, new cFieldNames { VelrinexConstants.Name, VelrinexConstants.ParentMSTRowGuid, VelrinexConstants.IconBaseGuid, VelrinexConstants.MSTRowGuid });
		cFilter filter = new cFilter();
		filter.Comparisons.Add(new cFilterComparison(VelrinexConstants.ParentMSTRowGuid, eFieldComparison.Equal, parentGuid));
		await serverConnectorDataTable.Open(filter, (IServerConnectorDataTable)null);

		// Rows are handled in parallel and List is not thread-safe, hence the lock; children
		// therefore end up in completion order, not in the row order of the table.
		Parallel.ForEach(serverConnectorDataTable.Rows.Cast<IDataRow>(), row =>
		{
			// Children are lazy, so grandchildren are fetched only when this child loads. Caption
			// is icon guid, separator, name: icon "I1" and name "Pump" give "I1" + separator +
			// "Pump".
			RecordTreeViewItemViewModel child = new RecordTreeViewItemViewModel(this, true)
			{
				Caption = (string)row[VelrinexConstants.IconBaseGuid] + CaptionSeparator + (string)row[VelrinexConstants.Name],
				Name = (string)row[VelrinexConstants.Name],
				Guid = (string)row[VelrinexConstants.MSTRowGuid],
				Connector = Connector,
				DatabaseObjectName = DatabaseObjectName
			};
			lock (loadChildrenList)
			{
				loadChildrenList.Add(child);
			}
		});

		List<string> childRecords = new()
		{
			VelrinexConstants.MSTRowGuid,
			VelrinexConstants.ParentMSTRowGuid
		};

		cChildDatabaseObjects childDatabaseObjects = await Connector.GetObjectChildDatabaseObjects(DatabaseObjectName);
		// Related objects whose link field is MSTRowGuid or ParentMSTRowGuid are skipped, so they
		// do not get a node of their own here.
		loadChildrenList.AddRange(
			childDatabaseObjects
			.Where(d => !childRecords.Contains(d.Value.LinkFieldName))
			.Select(cdo =>
			{
				// ParentGuid is this record's Guid and ParentFieldName is the link field, which
				// together tell the node which related rows belong to this record.
				ChildObjectTreeViewItemViewModel result = new ChildObjectTreeViewItemViewModel(this, false)
				{
					Name = cdo.Value.Name,
					DatabaseObjectName = cdo.Value.DatabaseObjectName,
					ParentFieldName = cdo.Value.LinkFieldName,
					Caption = cdo.Value.CaptionPlural,
					Description = cdo.Value.CaptionSingular,
					ParentGuid = Guid
				};
				return result;
			}));

		// Record nodes come first in the list, followed by the related-object nodes.
		Children.AddRange(loadChildrenList);
	}

	public async Task Refresh()
	{
		string recordGuid = Guid;
		string refreshedCaption = null;
		string refreshedName = null;

		ServerConnectorDataTable serverConnectorDataTable = new ServerConnectorDataTable(Connector, DatabaseObjectName, new cFieldNames { VelrinexConstants.Name, VelrinexConstants.ParentMSTRowGuid, VelrinexConstants.IconBaseGuid, VelrinexConstants.MSTRowGuid });
		cFilter filter = new();
		filter.Comparisons.Add(new cFilterComparison(VelrinexConstants.MSTRowGuid, eFieldComparison.Equal, recordGuid));
		await serverConnectorDataTable.Open(filter, (IServerConnectorDataTable)null);

		// If no row matches, Name and Caption are both set to null below instead of keeping their
		// old values.
		if (serverConnectorDataTable.Rows.Count > 0)
		{
			IDataRow row = serverConnectorDataTable.Rows[0];
			refreshedCaption = $"{row[VelrinexConstants.IconBaseGuid]}{CaptionSeparator}{row[VelrinexConstants.Name]}";
			refreshedName = (string)row[VelrinexConstants.Name];
		}

		Name = refreshedName;
		Caption = refreshedCaption;
	}

	public static async Task<IEnumerable<RecordTreeViewItemViewModel>> GetRootRecords(IServerConnector connector, string databaseObjectName, bool lazyLoad = true)
	{
		List<RecordTreeViewItemViewModel> rootRecords = new();

		// Throws an ArgumentException with no message when the table has no ParentMSTRowGuid
		// field, so the tree is only built over tables that have one.
		if (!await connector.ExistsFieldInDatabaseObject(databaseObjectName, VelrinexConstants.ParentMSTRowGuid)) throw new ArgumentException();

		ServerConnectorDataTable result = new ServerConnectorDataTable(connector, databaseObjectName, new cFieldNames { VelrinexConstants.Name, VelrinexConstants.ParentMSTRowGuid, VelrinexConstants.IconBaseGuid, VelrinexConstants.MSTRowGuid });
		cFilter filter = new();
		// Comparing with null selects the rows that have no parent, which are the top level of the
		// hierarchy.
		filter.Comparisons.Add(new cFilterComparison(VelrinexConstants.ParentMSTRowGuid, eFieldComparison.Equal, null));
		await result.Open(filter, (IServerConnectorDataTable)null);

		Parallel.ForEach(result.Rows.Cast<IDataRow>(), row =>
		{
			RecordTreeViewItemViewModel record = new RecordTreeViewItemViewModel(null, lazyLoad)
			{
				Name = (string)row[VelrinexConstants.Name],
				Guid = (string)row[VelrinexConstants.MSTRowGuid],
				Connector = connector,
				DatabaseObjectName = databaseObjectName,
				Caption = (string)row[VelrinexConstants.IconBaseGuid] + CaptionSeparator + (string)row[VelrinexConstants.Name]
			};
			lock (rootRecords)
			{
				rootRecords.Add(record);
			}
		});

		// The order of this list follows the parallel loop, not the table order.
		return rootRecords;
	}

	public async Task Delete(ITreeViewItemViewModel sender)
	{
		ServerConnectorDataTable serverConnectorDataTable = new ServerConnectorDataTable(Connector, DatabaseObjectName, new cFieldNames { VelrinexConstants.MSTRowGuid });
		cFilter filter = new();
		filter.Comparisons.Add(new cFilterComparison(VelrinexConstants.MSTRowGuid, eFieldComparison.Equal, Guid));
		await serverConnectorDataTable.Open(filter, (IServerConnectorDataTable)null);

		// The row is read first, so Delete on the table runs only when a row with this Guid still
		// exists; otherwise nothing happens.
		if (serverConnectorDataTable.Rows.Count > 0)
		{
			await serverConnectorDataTable.Delete(Guid);
		}
	}

	public override object Clone()
	{
		// The clone keeps the same Parent and Connector references as this node.
		var clone = new RecordTreeViewItemViewModel(this.Parent, this.LazyLoad);
		clone.Connector = this.Connector;
		clone.Caption = this.Caption;
		clone.DatabaseObjectName = this.DatabaseObjectName;
		clone.Guid = this.Guid;
		clone.Name = this.Name;
		// The clone holds the same child node instances as this node, not copies, so a change to a
		// child shows up under both. It is expanded only after they are copied, so an expanded
		// clone starts no load of its own.
		clone.Children.Clear();
		clone.Children.AddRange(this.Children);
		clone.IsExpanded = this.IsExpanded;
		clone.IsSelected = this.IsSelected;
		return clone;
	}
}
