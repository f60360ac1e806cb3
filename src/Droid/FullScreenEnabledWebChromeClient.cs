/*
 * Turns the Android web view's custom-view callbacks into .NET events. Showing a custom view, such
 * as a video going full screen, raises EnterFullscreenRequested with that view. Hiding it raises
 * ExitFullscreenRequested, so a subscriber can place or remove the view.
 */
using System;
using Android.Webkit;
using Xamarin.Forms.Platform.Android;

namespace WebBe.Droid
{
    public class EnterFullScreenRequestedEventArgs : EventArgs
    {
        public Android.Views.View View { get; }

        public EnterFullScreenRequestedEventArgs(Android.Views.View view)
        {
            View = view;
        }
    }

    /// <summary>
    /// Reports when a page element (such as a video) enters or leaves full screen.
    /// </summary>
    public class FullScreenEnabledWebChromeClient : FormsWebChromeClient
    {
        public event EventHandler<EnterFullScreenRequestedEventArgs> EnterFullscreenRequested;
        public event EventHandler ExitFullscreenRequested;

        public override void OnShowCustomView(Android.Views.View view, ICustomViewCallback callback)
        {
            // With no subscriber, the request is simply dropped.
            EnterFullscreenRequested?.Invoke(this, new EnterFullScreenRequestedEventArgs(view));
        }

        public override void OnHideCustomView()
        {
            ExitFullscreenRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
