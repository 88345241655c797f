/*
 * Supplies column settings per property; null makes TypedDataList use attributes instead.
 */
using System.ComponentModel;

namespace Zendedex.UI.Controls{
	public interface IColumnDescriber{
		 ColumnInfo GetColumnInfo(PropertyDescriptor property);
	}
}
