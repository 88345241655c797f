/*
 * Disposable view contract with load and close events, state flags, show and close.
 */
using System;

namespace Zendedex.ObjectModel.UI{
	public interface IView : IDisposable {
		event EventHandler Loaded;
		event EventHandler Closed;

		bool IsLoaded{ get; }
		bool IsShowing{ get; }

		void Close();
		void Show();
	}
}
