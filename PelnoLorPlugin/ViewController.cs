using System;
using PelnoLorPlugin.Views;

namespace PelnoLorPlugin
{
    /// <summary>
    /// One session of screens on the calling STA thread: each view runs as a dialog until it
    /// closes; ShowView closes the current view and shows the next, CloseSession ends the session,
    /// as does a view or command that throws.
    /// </summary>
    internal class ViewController : IViewController
    {
        private Func<IView> nextView;
        private bool isSessionOpen;

        public IView CurrentView { get; private set; }

        public void StartSession(Func<IView> view)
        {
            nextView = view;
            isSessionOpen = true;
            try
            {
                while (isSessionOpen && nextView != null)
                {
                    var create = nextView;
                    nextView = null;
                    var created = create();
                    // A view model may close the session while it is built (e.g. no connection).
                    if (!isSessionOpen)
                    {
                        break;
                    }

                    CurrentView = created;
                    created.ShowDialog();
                    CurrentView = null;
                }
            }
            finally
            {
                // Also when a view or a command throws, so the next start opens a new session.
                CloseSession();
                CurrentView = null;
            }
        }

        public void ShowView(Func<IView> viewGenerator)
        {
            nextView = viewGenerator;
            CloseCurrentView();
        }

        public void CloseSession()
        {
            isSessionOpen = false;
            nextView = null;
            CloseCurrentView();
        }

        private void CloseCurrentView()
        {
            var view = CurrentView;
            view?.Dispatcher.Invoke(view.Close);
        }
    }
}
