/*
 * Contract for a list bound to one data type, with describer-shaped, rebuildable columns.
 */
using System;

namespace Zendedex.UI.Controls{
	public interface ITypedDataList{
		Type DataType{ get; }
		IColumnDescriber ColumnDescriber{ get; set; }

		void RefreshColumns();
	}
}
