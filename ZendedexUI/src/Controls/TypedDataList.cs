/*
 * A ListView in details mode that shows objects of one type as rows, with one column per visible
 * property. Columns come from the TypeDescriptor properties of DataType, and their settings come
 * from ColumnDescriber or from property attributes. Setting DataType or the describer, or calling
 * Refresh, rebuilds the columns. Each row is a DataListItem named by the object's key from
 * Utility.GetKey, and add, update and remove find rows by that name. While EnableDataStore is on,
 * each row keeps its object, so rows can be rebuilt and their objects read back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zendedex.Utilities;

namespace Zendedex.UI.Controls{
	public class TypedDataList : ListView, ITypedDataList{
		/// <summary>
		/// A row that writes one object's property values into cells in column order and can keep
		/// the object. It holds the descriptor collection it was given when it was created.
		/// </summary>
		protected class DataListItem : ListViewItem{
			public DataListItem(TypedDataList owner, PropertyDescriptorCollection propertyDescriptors){
				Guard.ThrowIfArgumentNull("owner", owner);
				Guard.ThrowIfArgumentNull("propertyDescriptors", propertyDescriptors);
				this.owner = owner;
				this.propertyDescriptors = propertyDescriptors;
			}
			public DataListItem(TypedDataList owner, PropertyDescriptorCollection propertyDescriptors, object value)
				: this(owner, propertyDescriptors){
				Guard.ThrowIfArgumentNull("value", value);
				Update(value);
			}
			public object Data{
				get { return _data; }
				protected set { _data = value; }
			}
			/// <summary>
			/// Stores the object only while the owner's store is on, then rebuilds every cell,
			/// looking up each column's property by the column's name. Null values show as empty
			/// text. Example: with columns Name and Age and an object whose Name is "A" and Age is
			/// 3, Text becomes "A" and one sub-item "3" is added.
			/// </summary>
			public void Update(object value){
				if (owner.EnableDataStore)
					Data = value;

				// The item's name lives with its sub-items, so clearing them would lose it. It is
				// saved and restored because Items.Find locates rows by that name.
				string namecache = Name;
				this.SubItems.Clear();
				Name = namecache;

				// A null object or a list with no columns leaves the row blank.
				if (value == null || owner.Columns.Count == 0) return;

				object firstValue = propertyDescriptors[owner.Columns[0].Name].GetValue(value);
				Text = firstValue == null ? string.Empty : firstValue.ToString();

				for (int col = 1; col < owner.Columns.Count; col++){
					object cellValue = propertyDescriptors[owner.Columns[col].Name].GetValue(value);
					string cellText = cellValue == null ? string.Empty : cellValue.ToString();
					this.SubItems.Add(cellText);
				}
			}
			/// <summary>
			/// Rebuilds the row from its stored object. With the store off, Data is null, so the
			/// row is blanked.
			/// </summary>
			public void Update(){ Update(Data); }
			internal void RemoveStoredData(){ Data = null; }

			TypedDataList owner;
			PropertyDescriptorCollection propertyDescriptors;
			private object _data;
		}

		/// <summary>
		/// Columns and sub-items are only shown in Details view.
		/// </summary>
		public TypedDataList(){ View = View.Details; }

		/// <summary>
		/// The descriptors of DataType, cached by RefreshColumns and passed to each new row. Rows
		/// keep the collection they were created with.
		/// </summary>
		private PropertyDescriptorCollection propertyDescriptors;

		#region Object Data Properties

		private Type _dataType;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type DataType{
			get { return _dataType; }
			// The field is stored first, then RefreshColumns rebuilds the cached descriptors and
			// the columns with the describer.
			set{
				// Items are cleared before the type changes, so no row built from the old type's
				// properties remains. BeginUpdate and EndUpdate hold off redrawing until the
				// columns are rebuilt.
				BeginUpdate();
				this.Items.Clear();
				_dataType = value;
				RefreshColumns();
				EndUpdate();
			}
		}

		[Category("Behavior")]
		public string DataTypeName{
			get{ return DataType == null ? null : DataType.AssemblyQualifiedName; }
			set{
				if (value == null){
					DataType = null;
					return;
				}
				// Type.GetType returns null for a name it cannot resolve, which clears the columns
				// just as a null name does.
				Type type = Type.GetType(value);
				DataType = type;
			}
		}

		#endregion

		#region Column Properties
		private IColumnDescriber _columnDescriber;

		[Category("Behavior")]
		public IColumnDescriber ColumnDescriber{
			get { return _columnDescriber; }
			set{
				// Rebuilds the columns at once; a null describer leaves every column to the
				// property attributes.
				_columnDescriber = value;
				RefreshColumns();
			}
		}
		#endregion

		#region Other Properties
		private bool _enableDataStore = true;

		[Category("Behavior")]
		public bool EnableDataStore{
			get { return _enableDataStore; }
			set{
				// Only an actual change runs the handler.
				if (_enableDataStore != value){
					_enableDataStore = value;
					OnEnableDataStoreChanged();
				}
			}
		}
		#endregion

		public string AddDataItem(object value){
			// Throws InvalidOperationException when no DataType is set, and builds the descriptors
			// on first use. Null, or a value of another type, fails CheckObjectType with
			// ArgumentException.
			EnsureDataTypeSynced();

			CheckObjectType(value);

			DataListItem item = new DataListItem(this, propertyDescriptors, value);
			// Adding two objects with the same key gives two rows with one name, and later update
			// or remove calls act on both.
			item.Name = GetItemName(value);
			Items.Add(item);

			return item.Name;
		}

		public void AddDataItems(IEnumerable value){
			foreach (object o in value)
				AddDataItem(o);
		}

		public void RemoveSelectedItems(){
			// The selection is copied first, because removing an item changes SelectedItems while
			// it is being enumerated.
			List<ListViewItem> lst = new List<ListViewItem>();
			foreach (ListViewItem item in this.SelectedItems)
				lst.Add(item);

			foreach (ListViewItem item in lst)
				item.Remove();
		}

		public void RemoveDataItem(object value){
			Guard.ThrowIfArgumentNull("value", value);

			CheckObjectType(value);

			string name = GetItemName(value);
			// Passing false matches row names only, not sub-item names. Every row sharing the key
			// is removed, and finding none does nothing.
			ListViewItem[] namedItems = Items.Find(name, false);

			foreach (ListViewItem item in namedItems)
				item.Remove();
		}

		public void UpdateDataItem(object value){
			Guard.ThrowIfArgumentNull("value", value);
			EnsureDataTypeSynced();
			CheckObjectType(value);

			string name = GetItemName(value);
			ListViewItem[] namedItems = Items.Find(name, false);

			foreach (ListViewItem item in namedItems){
				// The cast assumes the rows came from AddDataItem. Each matching row is rebuilt
				// from the given object, which also replaces its stored object while the store is
				// on.
				DataListItem dataItem = (DataListItem)item;
				dataItem.Update(value);
			}
		}

		public void RefreshColumns(){
			// With a type set, the descriptors are read again and cached and the columns are
			// rebuilt. With no type, the columns are only cleared.
			if (DataType != null){
				var propertyDescriptors = TypeDescriptor.GetProperties(DataType);
				this.propertyDescriptors = propertyDescriptors;
				GenerateColumns(propertyDescriptors, ColumnDescriber);
			} else
				GenerateColumns(null, null);
		}

		public void RefreshAllDataItems(){
			// Rows are rebuilt from their stored objects, which do not exist while the store is
			// off; that is why this throws.
			if (EnableDataStore == false) throw new InvalidOperationException("Cannnot refresh data since the EnableDataStore is set to false.");
			foreach (DataListItem item in Items)
				item.Update();
		}

		public IEnumerable GetData(){
			if (EnableDataStore == false) throw new InvalidOperationException("Data cannot be populated since the EnableDataStore is set to false.");

			ArrayList lst = new ArrayList();
			// ArrayList.Contains compares with Equals, so an object held by two rows is returned
			// once, at its first row's position.
			foreach (DataListItem item in Items)
				if (!lst.Contains(item.Data))
					lst.Add(item.Data);
			return lst;
		}

		public IEnumerable GetSelectedData(){
			if (EnableDataStore == false) throw new InvalidOperationException("Data cannot be populated since the EnableDataStore is set to false.");

			var lst = new ArrayList();
			// Same as GetData, but over the selected rows only.
			foreach (DataListItem item in SelectedItems)
				if (!lst.Contains(item.Data))
					lst.Add(item.Data);
			return lst;
		}

		public IEnumerable GetCheckedData(){
			if (EnableDataStore == false) throw new InvalidOperationException("Data cannot be populated since the EnableDataStore is set to false.");

			var lst = new ArrayList();
			// Same as GetData, but over the checked rows, which stay empty unless CheckBoxes is
			// on.
			foreach (DataListItem item in CheckedItems)
				if (!lst.Contains(item.Data))
					lst.Add(item.Data);
			return lst;
		}

		#region Private and Protected Members

		/// <summary>
		/// Order matters: columns must exist before rows rebuild against them. Rows rebuild only
		/// while the store is on, since they rebuild from their stored objects.
		/// </summary>
		public override void Refresh(){
			base.Refresh();
			RefreshColumns();
			if (EnableDataStore)
				RefreshAllDataItems();
		}

		private void EnsureDataTypeSynced(){
			// Adding and updating need a type to check objects against and to read their
			// properties with.
			if (DataType == null)
				throw new InvalidOperationException();

			if (propertyDescriptors == null)
				RefreshColumns();
		}

		private void CheckObjectType(object value){
			// IsInstanceOfType accepts derived types and rejects null, so a subclass object passes
			// while null throws ArgumentException.
			if (!DataType.IsInstanceOfType(value))
				throw new ArgumentException();
		}

		private void GenerateColumns(PropertyDescriptorCollection propertyDescriptors, IColumnDescriber columnDescriber){
			// The old columns are always removed first, so a null collection leaves the list with
			// no columns.
			Columns.Clear();
			if (propertyDescriptors == null) return;

			List<KeyValuePair<int, ColumnHeader>> lst = new List<KeyValuePair<int, ColumnHeader>>();
			foreach (PropertyDescriptor pd in propertyDescriptors){
				//Create new Column corresponse to every Property
				ColumnHeader columnHeader = new ColumnHeader();

				//if it is a "displayable" column
				ColumnInfo columnInfo = GetColumnInfo(pd, columnDescriber);

				// Since ColumnInfo() starts hidden, a property gets a column only when its
				// describer entry or a ShowInColumn(true) attribute makes it visible. The header's
				// Tag keeps the descriptor.
				if (columnInfo.Visible){
					columnHeader.Tag = pd;
					columnHeader.Text = columnInfo.DisplayName;
					columnHeader.Name = pd.Name;

					if(columnInfo.Width.HasValue)
						columnHeader.Width = columnInfo.Width.Value;

					//Sorting: a column without an order counts as 0 and comes first; the stable
					//sort below keeps property order among equal orders.
					lst.Add(new KeyValuePair<int, ColumnHeader>(columnInfo.DisplayIndex ?? 0, columnHeader));
				}
			}

			// Added in their order, since Mono drops a DisplayIndex set before a column is added.
			if (lst.Count > 0)
				Columns.AddRange(lst.OrderBy(p => p.Key).Select(p => p.Value).ToArray());
		}

		/// <summary>
		/// A describer entry wins whole: if the describer returns one, no attributes are read.
		/// Otherwise a new hidden default is filled from the DisplayOrder, ShowInColumn and
		/// ColumnWidth attributes and from the descriptor's display name.
		/// </summary>
		private ColumnInfo GetColumnInfo(PropertyDescriptor propertyDescriptor, IColumnDescriber columnDescriber){
			ColumnInfo columnInfo = null;
			if (columnDescriber != null)
				columnInfo = columnDescriber.GetColumnInfo(propertyDescriptor);

			if (columnInfo == null){
				columnInfo = new ColumnInfo();

				DisplayOrderAttribute displayOrderAttribute = propertyDescriptor.Attributes[typeof (DisplayOrderAttribute)] as DisplayOrderAttribute;
				ShowInColumnAttribute columnBrowsableAttribute = propertyDescriptor.Attributes[typeof (ShowInColumnAttribute)] as ShowInColumnAttribute;
				ColumnWidthAttribute columnWidthAttribute = propertyDescriptor.Attributes[typeof(ColumnWidthAttribute)] as ColumnWidthAttribute;

				if (displayOrderAttribute != null)
					columnInfo.DisplayIndex = displayOrderAttribute.Order;

				if (columnBrowsableAttribute != null)
					columnInfo.Visible = columnBrowsableAttribute.Browsable;

				if (propertyDescriptor.DisplayName != null)
					columnInfo.DisplayName = propertyDescriptor.DisplayName;

				if (columnWidthAttribute != null)
					columnInfo.Width = columnWidthAttribute.Value;
			}
			return columnInfo;
		}

		private static string GetItemName(object value){
			if (value == null) return String.Empty;
			// The key's text becomes the row name, so two objects whose keys print the same share
			// a name.
			return Utility.GetKey(value).ToString();
		}

		private void OnEnableDataStoreChanged(){
			// Turning the store off drops every row's stored object, and turning it back on does
			// not restore them.
			if (!EnableDataStore)
				foreach(DataListItem item in Items)
					item.RemoveStoredData();
		}

		#endregion

	}
}
