// Stand-in for the Android SDK (Mono.Android): the device WebBe runs on here. It has a main thread
// queue with a virtual clock, a screen, a window with flags, the package's name and version code
// from AndroidManifest.xml, dialogs printed to stdout and a web view without a network that keeps
// its history. Only the members the app calls are here.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace Android
{
    /// <summary>Reads the app's AndroidManifest.xml, copied beside the program.</summary>
    internal static class AppManifest
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static XElement Root => XDocument.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
        internal static string PackageName => (string)Root.Attribute("package");
        internal static int VersionCode => (int)Root.Attribute(android + "versionCode");
    }
}

namespace Android.OS
{
    public class Bundle { }

    /// <summary>
    /// The main thread's queue. Time is virtual: when nothing is due, the clock jumps to the next
    /// item, so timers and animations run at once; posts from other threads are awaited briefly.
    /// </summary>
    public static class Looper
    {
        static readonly object sync = new object();
        static readonly PriorityQueue<Action, (TimeSpan, long)> queue = new PriorityQueue<Action, (TimeSpan, long)>();
        static long seq;
        public static TimeSpan Now { get; private set; }
        public static int MainThreadId { get; private set; } = Environment.CurrentManagedThreadId;
        public static bool IsMainThread => Environment.CurrentManagedThreadId == MainThreadId;

        public static void Post(Action action, TimeSpan delay = default)
        {
            lock (sync)
            {
                queue.Enqueue(action, (Now + delay, seq++));
                Monitor.PulseAll(sync);
            }
        }

        /// <summary>Makes the calling thread the main thread, with await continuations posted here.</summary>
        public static void Prepare()
        {
            // Calling this again only resets the main thread and its context, unlike Android,
            // whose Looper.prepare throws when the thread already has a Looper.
            MainThreadId = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new LooperContext());
        }

        /// <summary>Runs queued work until none is left, or until maxSeconds of virtual time passed.</summary>
        public static void RunUntilIdle(double maxSeconds = 60)
        {
            Prepare();
            var end = Now + TimeSpan.FromSeconds(maxSeconds);
            while (true)
            {
                Action action;
                lock (sync)
                {
                    if (queue.Count == 0 && !Monitor.Wait(sync, 300) && queue.Count == 0)
                        return;
                    queue.TryPeek(out action, out var due);
                    if (due.Item1 > end)
                        return;
                    queue.Dequeue();
                    if (due.Item1 > Now)
                        Now = due.Item1;
                }
                action();
            }
        }

        class LooperContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Looper.Post(() => d(state));
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        /// <summary>
        /// A fixed 1080 by 1920 pixel screen at density 3, unlike Android, which reports the
        /// device's own metrics; dividing by density gives 360 by 640 units.
        /// </summary>
        public int WidthPixels = 1080, HeightPixels = 1920;
        public float Density = 3f;
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Content.PM
{
    [Flags] public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }
    [Flags] public enum PackageInfoFlags { Activities = 1 }
    public enum Permission { Denied = -1, Granted = 0 }

    public class PackageInfo
    {
        public string PackageName;
        public int VersionCode;
    }

    public class PackageManager
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Any package name gets an answer carrying this app's version code, and the flags are
            // ignored, unlike Android, which throws NameNotFoundException for a package that is
            // not installed.
            return new PackageInfo { PackageName = packageName, VersionCode = AppManifest.VersionCode };
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public string PackageName => AppManifest.PackageName;
        public Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();
        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
    }
}

namespace Android.Graphics
{
    public class Bitmap { }
    public class Canvas { }
}

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags { Fullscreen = 0x400, HardwareAccelerated = 0x1000000 }

    public class WindowManagerLayoutParams
    {
        public WindowManagerFlags Flags;
    }

    public class Window
    {
        public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);
        public void AddFlags(WindowManagerFlags flags) => SetFlags(flags, flags);
        public void ClearFlags(WindowManagerFlags flags) => SetFlags(0, flags);
    }

    public class View
    {
        static int lastId;
        public View(Android.Content.Context context) { Context = context; }
        public Android.Content.Context Context { get; }
        public int Id { get; set; } = -1;
        public static int GenerateViewId() => Interlocked.Increment(ref lastId);

        public T FindViewById<T>(int id) where T : View
        {
            if (Id == id && this is T found)
                return found;
            if (this is ViewGroup group)
                foreach (var child in group.Children)
                    if (child.FindViewById<T>(id) is T inChild)
                        return inChild;
            return null;
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();
        public ViewGroup(Android.Content.Context context) : base(context) { }
        public void AddView(View child) => Children.Add(child);
        protected virtual void DispatchDraw(Android.Graphics.Canvas canvas) { }
    }
}

namespace Android.Widget
{
    public class FrameLayout : Android.Views.ViewGroup
    {
        public FrameLayout(Android.Content.Context context) : base(context) { }
    }
}

namespace Android.Content
{
    public class DialogClickEventArgs : EventArgs { }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label, Icon, Theme;
        public bool MainLauncher;
        public Android.Content.PM.ConfigChanges ConfigurationChanges;
        public Android.Content.PM.LaunchMode LaunchMode;
    }

    public class Activity : Context
    {
        public Android.Views.Window Window { get; } = new Android.Views.Window();
        public ActionBar ActionBar { get; } = new ActionBar();
        /// <summary>
        /// Does nothing, unlike Android's Activity.onCreate, which sets up the activity and must be
        /// called by overrides.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual void OnBackPressed() { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }

    /// <summary>What the system uses to drive an activity's lifecycle.</summary>
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle)
        {
            Looper.Prepare();
            typeof(Activity).GetMethod("OnCreate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(activity, new object[] { icicle });
        }
    }

    public class ActionBar
    {
        readonly List<Tab> tabs = new List<Tab>();
        public int TabCount => tabs.Count;
        public Tab GetTabAt(int index) => tabs[index];
        public class Tab
        {
            public int Icon { get; private set; }
            public Tab SetIcon(int resId) { Icon = resId; return this; }
        }
    }

    /// <summary>Shown dialogs are printed: "[alert] title: message [button]".</summary>
    public class AlertDialog
    {
        string title, message, button;
        public void SetTitle(string value) => title = value;
        public void SetMessage(string value) => message = value;
        /// <summary>
        /// The handler is ignored and never called, unlike Android, which calls it when the button
        /// is tapped.
        /// </summary>
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => button = text;
        public void Show() => Console.WriteLine($"[alert] {title}: {message} [{button}]");

        public class Builder
        {
            public Builder(Context context) { }
            public AlertDialog Create() => new AlertDialog();
        }
    }
}

namespace Android.Webkit
{
    using Android.Content;
    using Android.OS;
    using Android.Views;

    public class WebSettings
    {
        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 10; Stand-in) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/64.0.3282.137 Mobile Safari/537.36";
        public bool JavaScriptEnabled { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
    }

    public class WebViewClient
    {
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public interface ICustomViewCallback { void OnCustomViewHidden(); }

    public class WebChromeClient
    {
        public virtual void OnShowCustomView(View view, ICustomViewCallback callback) { }
        public virtual void OnHideCustomView() { }
    }

    /// <summary>
    /// A browser without a network: each load becomes a history entry, and the client is told of it
    /// on the main thread (OnPageStarted, then OnPageFinished). The title is the page's &lt;title&gt;,
    /// or else its URL.
    /// </summary>
    public class WebView : View
    {
        readonly List<(string Url, string Title)> history = new List<(string, string)>();
        int index = -1;

        public WebView(Context context) : base(context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public WebViewClient WebViewClient { get; private set; }
        public WebChromeClient WebChromeClient { get; private set; }
        public string Url => index < 0 ? null : history[index].Url;
        public string Title => index < 0 ? null : history[index].Title;
        public bool CanGoBack() => index > 0;
        public bool CanGoForward() => index < history.Count - 1;
        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;
        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;

        /// <summary>
        /// Nothing is fetched, unlike Android, which loads the page over the network; the history
        /// entry and Url change at once.
        /// </summary>
        public void LoadUrl(string url) => Add(url, url);

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            var title = Regex.Match(data, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string url = baseUrl ?? "about:blank";
            Add(url, title.Success ? title.Groups[1].Value : url);
        }

        public void GoBack() { if (CanGoBack()) Show(index - 1); }
        public void GoForward() { if (CanGoForward()) Show(index + 1); }

        void Add(string url, string title)
        {
            history.RemoveRange(index + 1, history.Count - index - 1);
            history.Add((url, title));
            Show(history.Count - 1);
        }

        void Show(int entry)
        {
            index = entry;
            string url = history[entry].Url;
            // Both callbacks are queued together with no delay, unlike Android, where
            // OnPageFinished waits for the page to load; two loads in a row queue all four
            // callbacks in order.
            Looper.Post(() => WebViewClient?.OnPageStarted(this, url, null));
            Looper.Post(() => WebViewClient?.OnPageFinished(this, url));
        }
    }
}

namespace Android.Support.Design.Widget
{
    public class TabLayout
    {
        public class Tab { }
    }
}
