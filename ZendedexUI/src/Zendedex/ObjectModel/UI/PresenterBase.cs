/*
 * Base presenter bound to one view of type TView. SetView unhooks the old view's Closed and Loaded
 * handlers and calls OnViewRemoved. It then stores and hooks the new view, calls OnViewSetted and
 * finally InitializeView. Because Loaded also calls InitializeView, that method can run more than
 * once for the same view. The non-generic IPresenter members cast their arguments and forward to
 * the typed SetView.
 */
using System;

namespace Zendedex.ObjectModel.UI
{
    public abstract class PresenterBase<TView> : IPresenter<TView>, IPresenter, IDisposable
        where TView : IView
    {
        #region Methods and Properties

        public TView View
        {
            get
            {
                return _view;
            }
            protected set
            {
                _view = value;
            }
        }

        TView _view;

        /// <summary>
        /// A null view throws. Passing the current view again unhooks and rehooks it, firing both
        /// OnViewRemoved and OnViewSetted for it.
        /// </summary>
        public void SetView(TView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            if (View != null)
            {
                // Removing with a new delegate works because delegates compare equal by target and
                // method.
                View.Closed -= new EventHandler(OnViewClosed);
                View.Loaded -= new EventHandler(OnViewLoaded);

                OnViewRemoved(View);
            }

            View = view;

            if (view != null)
            {
                view.Closed += new EventHandler(OnViewClosed);
                view.Loaded += new EventHandler(OnViewLoaded);

                OnViewSetted(View);
            }

            // Runs right after the view is set, before any Loaded event from it.
            InitializeView();
        }

        public TRealView SetView<TRealView>() where TRealView: TView
        {
            // Activator.CreateInstance needs a public parameterless constructor and throws
            // MissingMethodException without one.
            TRealView result = Activator.CreateInstance<TRealView>();

            this.SetView(result);

            return result;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the view but leaves it in View with its handlers still attached.
        /// </summary>
        public void Dispose()
        {
            if (View != null)
            {
                View.Dispose();
            }
        }

        #endregion

        #region IPresenter Members

        void IPresenter.SetView(IView view)
        {
            // A view of another type fails the cast with InvalidCastException.
            SetView((TView)view);
        }

        TIView IPresenter.SetView<TIView>()
        {
            // Accepts a concrete type implementing TView, for example a form class implementing
            // the view interface. Otherwise throws ArgumentException before any instance is
            // created.
            if (typeof(TView).IsAssignableFrom(typeof(TIView)))
            {
                TIView result = Activator.CreateInstance<TIView>();

                ((IPresenter)this).SetView(result);

                return result;
            }
            else
            {
                throw new ArgumentException();
            }
        }

        #endregion

        #region Collaboration

        protected virtual void OnViewSetted(TView view)
        { }

        protected virtual void OnViewRemoved(TView view)
        { }

        /// <summary>
        /// Reruns InitializeView each time the view reports Loaded.
        /// </summary>
        protected virtual void OnViewLoaded(object sender, EventArgs e)
        {
            InitializeView();
        }

        protected virtual void OnViewClosed(object sender, EventArgs e)
        { }
        #endregion

        protected virtual void InitializeView()
        { }
    }
}
