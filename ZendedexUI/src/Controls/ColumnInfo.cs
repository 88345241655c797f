/*
 * Per-column settings for one property: header text, width, visibility and position. A null width
 * or position leaves that setting alone.
 */
namespace Zendedex.UI.Controls{
	public class ColumnInfo{
		/// <summary>
		/// The default is hidden, so an entry made with this constructor produces no column until
		/// Visible is set.
		/// </summary>
		public ColumnInfo() : this(false){ }

		public ColumnInfo(bool visible){ _visible = visible; }

		/// <summary>
		/// <see cref="System.Windows.Forms.ColumnHeader.Width"/> 的值。若為null則不設定。
		/// </summary>
		public int? Width{
			get { return _width; }
			set { _width = value; }
		}

		/// <summary>
		/// <see cref="System.Windows.Forms.ColumnHeader.Text"/> 的值。
		///</summary>
		public string DisplayName{
			get { return _displayName; }
			set { _displayName = value; }
		}

		/// <summary>
		/// <see cref="System.Windows.Forms.ColumnHeader"/> 是否可顯示。
		/// </summary>
		public bool Visible{
			get { return _visible; }
			set { _visible = value; }
		}

		/// <summary>
		/// <see cref="System.Windows.Forms.ColumnHeader.DisplayIndex"/> 的值。若為<see langword="null"/>則不設定。
		/// </summary>
		public int? DisplayIndex{
			// TypedDataList uses this as the key that orders the columns, with null counting as 0;
			// it does not assign it to the header's DisplayIndex.
			get { return _displayIndex; }
			set { _displayIndex = value; }
		}

		public string PropertyName{
			get { return _propertyName; }
			set { _propertyName = value; }
		}

		private string _displayName;
		private bool _visible;
		private int? _displayIndex;
		private int? _width;
		private string _propertyName;
	}
}
