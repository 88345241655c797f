/*
 * Presenter contract: a disposable object bound to a view that is either passed in or picked by
 * type and returned. The generic form narrows views to TView.
 */
using System;
using System.Windows.Forms;
using Zendedex.Utilities;

namespace Zendedex.ObjectModel.UI{
	public interface IPresenter : IDisposable{
		void SetView(IView view);
		TView SetView<TView>() where TView:IView;
	}

	public interface IPresenter<TView> : IPresenter where TView: IView{
		void SetView(TView view);
		TRealView SetView<TRealView>() where TRealView: TView;
	}
}
