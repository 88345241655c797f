/*
 * Callback signature that receives a check box's boolean state.
 */
namespace Zendedex.UI.Controls{
	public delegate void CheckBoxClickedHandler(bool state);
}
