/*
 * A point in text given as an absolute index, a line number and a column index. ToString gives
 * "index,line,column", for example "12,2,4".
 */
namespace Zendedex.Text.Outline {
	public class TextPosition {
		public TextPosition(TextPosition p) : this(p.Index, p.LineNumber, p.ColumnIndex) { }
		public TextPosition(int index, int lineNumber, int columnIndex) {
			Index = index;
			LineNumber = lineNumber;
			ColumnIndex = columnIndex;
		}

		public int ColumnIndex { get; set; }
		public int LineNumber { get; set; }
		public int Index { get; set; }

		public override string ToString() {
			return string.Format("{0},{1},{2}", Index, LineNumber, ColumnIndex);
		}
	}
}
