/*
 * Outcomes a syntax reports per value; WordBuffer.Buffer acts on Finished,
 * FinishedWithoutLastestValues and Failed.
 */
namespace Zendedex.Text.Outline {
	public enum HandleResult {
		None,
		NeedNextValue,
		ValueIsBeginOfConent,
		ValueIsBeginOfConentOrNextValue,
		Failed,
		Finished,
		FinishedWithoutLastestValues
	}
}
