/*
 * Kinds of payload a drop can carry, including none and unknown.
 */
namespace Zendedex.UI.Components{
	public enum DropType{
		None,
		InternalFile,
		SystemFile,
		Unknown,
	}
}
