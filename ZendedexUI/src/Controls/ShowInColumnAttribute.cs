/*
 * Property attribute deciding whether TypedDataList gives the property a column; without it or a
 * describer entry, the property stays hidden.
 */
using System;

namespace Zendedex.UI.Controls{
	[AttributeUsage(AttributeTargets.Property)]
	public class ShowInColumnAttribute : Attribute{
		private bool _browsable;
		public ShowInColumnAttribute(bool browsable){ _browsable = browsable; }
		/// <summary>
		/// 決定屬性是否顯示於 List 的 Column。
		/// </summary>
		public bool Browsable{
			get { return _browsable; }
			set { _browsable = value; }
		}
	}
}
