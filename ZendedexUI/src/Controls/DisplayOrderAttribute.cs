/*
 * Property attribute for column position; TypedDataList sorts visible columns ascending by it,
 * unset counting as 0.
 */
using System;

namespace Zendedex.UI.Controls{
	[AttributeUsage(AttributeTargets.Property)]
	public class DisplayOrderAttribute : Attribute{
		private int _order;
		public DisplayOrderAttribute(int order){ _order = order; }

		/// <summary>
		/// 顯示順序，值愈大愈後面。
		/// </summary>
		public int Order{
			get { return _order; }
			set { _order = value; }
		}
	}
}
