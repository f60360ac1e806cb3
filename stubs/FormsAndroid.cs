// Stand-in for Xamarin.Forms.Platform.Android (the Android platform of Xamarin.Forms, not served for
// net10.0): Forms.Init installs the platform services on the stand-in device and registers the
// [assembly: ExportRenderer] renderers; LoadApplication creates the registered renderer for each
// element of the page tree. WebViewRenderer drives the stand-in Android.Webkit.WebView.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;
using AWebView = Android.Webkit.WebView;
using Context = Android.Content.Context;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Looper.Prepare();
            Device.PlatformServices = new Platform.Android.AndroidPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Main thread, timers and animation ticker run on the stand-in device's Looper.</summary>
    class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Looper.IsMainThread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => Looper.Post(action);
        public Ticker CreateTicker() => new LooperTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// Always throws, unlike Xamarin.Forms on Android, which downloads the stream, so images
        /// and other content loaded from a URI fail here.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("no network");
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void QuitApplication() { }
        /// <summary>
        /// Every view measures as zero size here, while Xamarin.Forms on Android measures the
        /// native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        /// <summary>
        /// Prints the URI instead of starting an activity to open it, as Xamarin.Forms on Android
        /// does.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("[open] " + uri.OriginalString);

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Looper.Post(() => { if (callback()) StartTimer(interval, callback); }, interval);
        }

        class LooperTicker : Ticker
        {
            bool enabled;
            protected override void EnableTimer()
            {
                enabled = true;
                Device.StartTimer(TimeSpan.FromMilliseconds(16), () => { if (enabled) SendSignals(16); return enabled; });
            }
            protected override void DisableTimer() => enabled = false;
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            // Renderers are made once, for the tree the main page has at this point. Pages pushed
            // later, such as modal pages, get none here, unlike Xamarin.Forms, which renders each
            // page when it is shown.
            CreateRenderers(application.MainPage);
            ((IPageController)application.MainPage).SendAppearing();
        }

        void CreateRenderers(Element element)
        {
            if (element is VisualElement visual)
                Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(visual, this)?.SetElement(visual);
            foreach (var child in ((IElementController)element).LogicalChildren)
                CreateRenderers(child);
        }
    }

    public class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        public VisualElementRenderer(Context context) : base(context) { }
        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        public ViewRenderer(Context context) : base(context) { }
        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public class FormsWebChromeClient : global::Android.Webkit.WebChromeClient { }

    /// <summary>Loads the element's Source into the native web view and serves its back/forward.</summary>
    public class WebViewRenderer : ViewRenderer<WebView, AWebView>, IWebViewDelegate
    {
        public WebViewRenderer(Context context) : base(context) { }

        protected virtual FormsWebChromeClient GetFormsWebChromeClient() => new FormsWebChromeClient();

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                SetNativeControl(new AWebView(Context) { Id = AView.GenerateViewId() });
                Control.SetWebChromeClient(GetFormsWebChromeClient());
            }
            if (e.NewElement == null)
                return;
            e.NewElement.PropertyChanged += (s, a) => { if (a.PropertyName == WebView.SourceProperty.PropertyName) Load(); };
            var controller = (IWebViewController)e.NewElement;
            controller.GoBackRequested += (s, a) => { Control.GoBack(); UpdateCanGoBackForward(); };
            controller.GoForwardRequested += (s, a) => { Control.GoForward(); UpdateCanGoBackForward(); };
            Load();
        }

        void Load()
        {
            Element.Source?.Load(this);
            UpdateCanGoBackForward();
        }

        void UpdateCanGoBackForward()
        {
            ((IWebViewController)Element).CanGoBack = Control.CanGoBack();
            ((IWebViewController)Element).CanGoForward = Control.CanGoForward();
        }

        public void LoadHtml(string html, string baseUrl) => Control.LoadDataWithBaseURL(baseUrl, html, "text/html", "UTF-8", null);
        public void LoadUrl(string url) => Control.LoadUrl(url);
    }

    /// <summary>A native view placed in the Xamarin.Forms tree.</summary>
    public class NativeViewWrapper : View
    {
        public NativeViewWrapper(AView nativeView) { NativeView = nativeView; }
        public AView NativeView { get; }
    }

    public static class LayoutExtensions
    {
        public static View ToView(this AView view) => new NativeViewWrapper(view);
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        public TabbedPageRenderer(Context context) : base(context) { }
        protected virtual void SetTabIcon(global::Android.Support.Design.Widget.TabLayout.Tab tab, FileImageSource icon) { }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat.Tabs
{
    // Keeps the namespace that MyTabbedPageRenderer imports; nothing here is called.
    internal static class TabsNamespace { }
}
