/*
 * Describes one property-grid field: names for the property, column, editor and template, its
 * type, its own id and a parent id, plus optional group, range, format, options, menu
 * customizations and refresh command. Every constructor chains to the first, which fills the fixed
 * identity fields. One constructor copies a selected-items collection into a list and follows its
 * changes, so SelectedItems is swapped for a fresh copy and PropertyChanged raised each time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using Velrinex.Client.Windows.ControlsV2.Annotations;

namespace Velrinex.Client.Windows.Controls.PropertyGrid
{
	public class FieldDescription : INotifyPropertyChanged
	{
		/// <summary>
		/// A snapshot list, replaced as a whole rather than edited, so bindings get a new reference
		/// on every change.
		/// </summary>
		private List<object> _selectedItems;

		private string _columnName;

		private Type _columnType;

		private ICommand _commandRefreshView;

		private string _editorDisplayName;

		private int _id;

		private double _max;

		private double _min;

		private int _parentId;

		private string _propertyName;

		private string _format;

		private ObservableCollection<IBarManagerControllerAction> _menuCustomizations;

		private string _templateName;

		private ObservableCollection<OptionValues> _options;

		private PropertyChangedEventHandler _propertyChanged;

		public string ColumnName
		{
			get
			{
				return _columnName;
			}
			private set
			{
				_columnName = value;
			}
		}


		public Type ColumnType
		{
			get
			{
				return _columnType;
			}

			private set
			{
				_columnType = value;
			}
		}


		public ICommand CommandRefreshView
		{
			get
			{
				return _commandRefreshView;
			}
			set
			{
				_commandRefreshView = value;
			}
		}


		public string EditorDisplayName
		{
			get
			{
				return _editorDisplayName;
			}

			private set
			{
				_editorDisplayName = value;
			}
		}


		public int Id
		{
			get
			{
				return _id;
			}

			private set
			{
				_id = value;
			}
		}


		public double Max
		{
			get
			{
				return _max;
			}

			set
			{
				_max = value;
			}
		}


		public double Min
		{
			get
			{
				return _min;
			}

			set
			{
				_min = value;
			}
		}


		public int ParentId
		{
			get
			{
				return _parentId;
			}

			private set
			{
				_parentId = value;
			}
		}


		public string PropertyName
		{
			get
			{
				return _propertyName;
			}

			private set
			{
				_propertyName = value;
			}
		}


		public string Format
		{
			get
			{
				return _format;
			}
			set
			{
				_format = value;
			}
		}


		public ObservableCollection<IBarManagerControllerAction> MenuCustomizations
		{
			get
			{
				return _menuCustomizations;
			}

			set
			{
				_menuCustomizations = value;
			}
		}


		public string TemplateName
		{
			get
			{
				return _templateName;
			}

			private set
			{
				_templateName = value;
			}
		}


		public ObservableCollection<OptionValues> Options
		{
			get
			{
				return _options;
			}

			private set
			{
				_options = value;
			}
		}


		public List<object> SelectedItems
		{
			get
			{
				return _selectedItems;
			}

			private set
			{
				_selectedItems = value;
				// The only setter in this class that raises PropertyChanged; other properties
				// change without notifying bindings.
				OnPropertyChanged("SelectedItems");
			}
		}


		public FieldDescription(string propertyName, string columnName, string editorDisplayName, string templateName,
			Type columnType, int id, int parentId)
		{
			// Every constructor chains here, so Options starts as an empty collection rather than
			// null.
			Options = new ObservableCollection<OptionValues>();
			PropertyName = propertyName;
			ColumnName = columnName;
			EditorDisplayName = editorDisplayName;
			TemplateName = templateName;
			ColumnType = columnType;
			Id = id;
			ParentId = parentId;
		}


		public FieldDescription(string propertyName, string columnName, string editorDisplayName, string templateName,
			Type columnType, int id, int parentId, ObservableCollection<object> selectedItems) : this(propertyName,
			columnName, editorDisplayName, templateName, columnType, id, parentId)
		{
			// ToList copies the current items, so later edits to the source reach SelectedItems
			// only through the handler below.
			SelectedItems = selectedItems.ToList();
			selectedItems.CollectionChanged += OnSelectedItemsCollectionChanged;
		}


		/// <summary>
		/// A field shown in the group groupName.
		/// </summary>
		public FieldDescription(string propertyName, string columnName, string editorDisplayName, string templateName,
			Type columnType, int id, int parentId, string groupName) : this(propertyName, columnName, editorDisplayName,
			templateName, columnType, id, parentId)
		{
			// Only this constructor sets GroupName; the other two leave it null.
			GroupName = groupName;
		}


		public string GroupName { get; private set; }


		/// <summary>
		/// Handlers are combined with a compare-and-swap loop instead of a lock: each pass builds a
		/// new delegate from the value last read and stores it only if the field still holds that
		/// value; if another thread changed it in between, the loop retries with the newer
		/// delegate.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler current = _propertyChanged;
				PropertyChangedEventHandler original;
				do
				{
					original = current;
					var combined = (PropertyChangedEventHandler)Delegate.Combine(original, value);
					current = Interlocked.CompareExchange(ref _propertyChanged, combined, original);
				} while (current != original);
			}

			remove
			{
				PropertyChangedEventHandler current = _propertyChanged;
				PropertyChangedEventHandler original;
				do
				{
					original = current;
					var removed = (PropertyChangedEventHandler)Delegate.Remove(original, value);
					current = Interlocked.CompareExchange(ref _propertyChanged, removed, original);
				} while (current != original);
			}
		}

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// Reading the field once into a local means a handler removed on another thread after
			// the null check cannot leave a null delegate to call.
			var changed = _propertyChanged;
			if (changed == null)
			{
				return;
			}

			changed(this, new PropertyChangedEventArgs(propertyName));
		}


		private void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Every change kind, whether add, remove, replace, move or reset, rebuilds the whole
			// list from the sender, so e is never read; the cast expects the collection given to
			// the constructor.
			SelectedItems =
				((ObservableCollection<object>)sender).ToList();
		}
	}
}
