/*
 * Designer component that maps property names to ColumnInfo entries for one typed list. Assigning
 * DataList makes it that list's column describer and rebuilds the list's columns. Changes to
 * ColumnInfos take effect only at the list's next column rebuild.
 */
using System.ComponentModel;
using System.Collections.Generic;
using Zendedex.UI.Controls;
using Zendedex.Utilities;

namespace Zendedex.UI.Components{
	[ToolboxItemFilter("Zendedex.UI.Components")]
	public class ColumnDescriptionProvider : Component, IColumnDescriber{
		private ITypedDataList _dataList;

		[Category("Behavior")]
		public ITypedDataList DataList{
			get { return _dataList; }
			set{
				_dataList = value;
				RefreshDataListColumns();
			}
		}

		[Category("Behavior")]
		public Dictionary<string, ColumnInfo> ColumnInfos{
			get { return _columnInfos; }
			set { _columnInfos = value; }
		}

		private Dictionary<string, ColumnInfo> _columnInfos = new Dictionary<string, ColumnInfo>();

		public ColumnInfo GetColumnInfo(PropertyDescriptor property){
			Guard.ThrowIfArgumentNull("property", property);

			ColumnInfo ci = null;
			// An entry applies only when the property belongs exactly to the list's data type.
			// Returning null lets the list fall back to the property's attributes.
			if (DataList == null || DataList.DataType == null || property.ComponentType != DataList.DataType || !_columnInfos.TryGetValue(property.Name, out ci)) 
				return null;
			return ci;
		}

		private void RefreshDataListColumns(){
			if (DataList != null){
				DataList.ColumnDescriber = this;
				DataList.RefreshColumns();
			}
		}
	}
}
