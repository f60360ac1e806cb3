/*
 * Android renderer for DWebView that sets up the native WebView and links it back to the shared
 * element. OnElementChanged turns on JavaScript, wide-viewport zoom and a page client, saves the
 * default user agent, and stores itself in the element's web_Renderer so shared code can call
 * SetDesktopMode. TitleWebViewClient passes page start and finish to WS.wpage. The chrome client
 * raises full-screen events, which are routed to the element's commands. Before OnElementChanged
 * has run, Control is null and SetDesktopMode does nothing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Android.Content;
using Android;
using Android.Graphics;
using Android.Webkit;
using WebBe.Class;
using Android.Views;
using Android.Widget;

[assembly: ExportRenderer(typeof(WebBe.Class.DWebView), typeof(WebBe.Droid.DWebRenderer))]

namespace WebBe.Droid
{
    public class DWebRenderer : WebViewRenderer
    {
        /// <summary>
        /// Id of the native control, saved when the element attaches; SetDesktopMode uses it to
        /// find the view again.
        /// </summary>
        int webviewId;
        /// <summary>
        /// Empty until OnElementChanged captures the control's user agent; desktop mode off
        /// restores this value.
        /// </summary>
        String OrgUserAgent = "";
        public DWebView _webView;
        public DWebRenderer(Context context) : base(context) { }

        public void SetDesktopMode(bool val)
        {
            if(Control != null)
            {
                // Looks up the native view by the saved id in this renderer's view tree; if it is
                // not found, nothing changes.
                var nativeWebView = FindViewById<Android.Webkit.WebView>(webviewId);
                if(nativeWebView != null && nativeWebView.Settings != null)
                {
                    if (val)
                    {
                        // A fixed desktop browser user-agent string, so sites serve their desktop
                        // layout.
                        nativeWebView.Settings.UserAgentString = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/64.0.3282.137 Safari/537.36";
                    }else{
                        nativeWebView.Settings.UserAgentString = OrgUserAgent;
                    }
                }
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                webviewId = Control.Id;
                Control.Settings.JavaScriptEnabled = true;
                Control.Settings.LoadWithOverviewMode = true;
                Control.Settings.UseWideViewPort = true;
                Control.Settings.BuiltInZoomControls = true;
                Control.Settings.DisplayZoomControls = false;
                // Function to get page title
                titleWebViewClient = new TitleWebViewClient(this);
                Control.SetWebViewClient(titleWebViewClient);
                // Read each time a control is present, so it holds whatever agent the control has
                // at that moment.
                OrgUserAgent = Control.Settings.UserAgentString;
            }
            // This cast throws if the element is not a DWebView. On detach there is no new element,
            // and the last one is kept.
            if (e.NewElement != null)
            {
                _webView = (DWebView)e.NewElement;
                _webView.web_Renderer = this;
            }
        }

        TitleWebViewClient titleWebViewClient;

        #region TitleWebViewClient
        internal class TitleWebViewClient : WebViewClient
        {
            private readonly DWebRenderer r_webviewRenderer;
            internal TitleWebViewClient(DWebRenderer webviewRenderer)
            {
                this.r_webviewRenderer = webviewRenderer;
            }

            public override void OnPageStarted(Android.Webkit.WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                // set title of current webpage
                r_webviewRenderer._webView.PageTitle = url;
                WS.wpage.OnNavigating(url);
            }
            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // set title of current webpage
                WS.wpage.OnNavigated(view.Title,url);
            }
        }
        #endregion

        #region Fullscreen
        /// <summary>
        /// Supplies the custom chrome client in place of the default one and subscribes both
        /// full-screen handlers to it.
        /// </summary>
        protected override FormsWebChromeClient GetFormsWebChromeClient()
        {
            // This override is only needed to capture when an HTML element enters
            // or exits full screen.
            var client = new FullScreenEnabledWebChromeClient();
            client.EnterFullscreenRequested += OnEnterFullscreenRequested;
            client.ExitFullscreenRequested += OnExitFullscreenRequested;
            return client;
        }

        void OnEnterFullscreenRequested(object sender, EnterFullScreenRequestedEventArgs eventArgs)
        {
            // Both commands are optional on the element; CanExecute is checked with null even
            // though Execute gets the view.
            if (_webView.EnterFullScreenCommand != null && _webView.EnterFullScreenCommand.CanExecute(null))
            {
                // The Android view going full screen is wrapped as a Forms view with ToView before
                // it is passed to the command.
                _webView.EnterFullScreenCommand.Execute(eventArgs.View.ToView());
            }
        }

        void OnExitFullscreenRequested(object sender, EventArgs eventArgs)
        {
            if (_webView.ExitFullScreenCommand != null && _webView.ExitFullScreenCommand.CanExecute(null))
            {
                _webView.ExitFullScreenCommand.Execute(null);
            }
        }
        #endregion
    }
}
