/*
 * Contract for showing views built by factory delegates, starting and closing sessions, and
 * exposing the current view.
 */
using PelnoLorPlugin.Views;
using System;

namespace PelnoLorPlugin
{
    public interface IViewController
    {
        void CloseSession();
        void ShowView( Func< IView > viewGenerator );
        void StartSession( Func< IView > view );

        IView CurrentView { get; }
    }
}
