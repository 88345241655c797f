using System;
using System.Windows.Forms;

namespace Zendedex.Utilities{
	/// <summary>
	/// Runs actions on the thread that owns a control.
	/// </summary>
	public sealed class WinFormHelper{
		/// <summary>
		/// 這個方法會確定在 UIThread Invoke 指定行為，但要求呼叫者要可能在所屬的執行緒。
		/// 一般而言你傳入的 <paramref name="control" />是啥，它所屬的即是啥。
		/// 雖然這個方法是同步 Invoke，但可提高 UI 行為的正確性。
		/// </summary>
		/// <param name="control"><see cref="Control" />，預計執行此行為所屬的物件(即你的 Control 本身)。</param>
		/// <param name="action">UIThread 要執行的行為。</param>
		/// <returns>若為 <see langword="True" /> 表示已在 UIThread 上，呼叫者應自行執行；否則表示已 Invoke(或 Form 已經 Close 了)。</returns>
		public static bool EnsureUIInvoke(Control control, Zendedex.Action action){
			// True means the caller is already on the UI thread and must run the action itself;
			// the action is not called here.
			if (control.InvokeRequired){
				try{
					control.Invoke(action);
				}
				catch (ObjectDisposedException){
					// With Windows.Forms.Control, when its Handle is being destroyed (Form closed) and you happen to call for Invoke()...
					// ObjectDisposedException is thrown. We can safely ignore this error and return false silently
				}
				// False also covers a control disposed mid-invoke, in which case the action may
				// not have run.
				return false;
			}
			return true;
		}

		/// <summary>
		/// 這個方法會確定在 UIThread Invoke 指定行為(無傳回值)，但要求呼叫者要可能在所屬的執行緒。
		/// 一般而言你傳入的 <paramref name="control" />是啥，它所屬的即是啥。
		/// 雖然這個方法是同步 Invoke，但可提高 UI 行為的正確性。
		/// </summary>
		/// <typeparam name="T"><paramref name="action" /> 的傳入參數的型別。</typeparam>
		/// <param name="control"><see cref="Control" />，預計執行此行為所屬的物件(即你的 Control 本身)。</param>
		/// <param name="action">UIThread 要執行的行為。</param>
		/// <param name="para">要提供給 <paramref name="action" /> 的參數。</param>
		/// <returns>若為 <see langword="True" /> 表示已在 UIThread 上，呼叫者應自行執行；否則表示已 Invoke(或 Form 已經 Close 了)。</returns>
		public static bool EnsureUIInvoke<T>(Control control,Action<T> action,T para){
			// Same contract as the parameterless overload, passing para to the action.
			if (control.InvokeRequired){
				try{
					control.Invoke(action,new object[]{para});
				}
				catch (ObjectDisposedException){
					// With Windows.Forms.Control, when its Handle is being destroyed (Form closed) and you happen to call for Invoke()...
					// ObjectDisposedException is thrown. We can safely ignore this error and return false silently
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// 這個方法會確定在 UIThread Invoke 指定行為(無傳回值)，但要求呼叫者要可能在所屬的執行緒。 
		/// </summary>
		/// <typeparam name="T"><paramref name="action" /> 的傳入參數的型別。</typeparam>
		/// <param name="control"><see cref="Control" />，預計執行此行為所屬的物件(即你的 Control 本身)。</param>
		/// <param name="action">UIThread 要執行的行為。</param>
		/// <param name="para">要提供給 <paramref name="action" /> 的參數。</param>
		public static void UIBeginInvoke<T>(Control control,Action<T> action,T para){
			// Never blocks: the action is queued to the control's thread from any thread.
			control.BeginInvoke(action, new object[]{para});
		}
	}
}
