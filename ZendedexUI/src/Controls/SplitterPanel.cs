/*
 * Names one of a splitter's two panels, or none.
 */
namespace Zendedex.UI.Controls{
	public enum SplitterPanel{
		None,
		Panel1,
		Panel2,
	}
}
