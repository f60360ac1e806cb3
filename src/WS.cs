/*
 * Shared state of the app: the carousel and its pages, the bookmark list, and helpers that reach
 * the Android activity (alerts, status bar, package id, version code, screen size).
 */
using Android.Views;

using WebBe.Class;
using WebBe.Droid;
using WebBe.Views;

namespace WebBe
{
    public static class WS
    {
        public static WebPage wpage;
        public static SettingPage sp;
        public static SettingPage2 sp2;
        public static WebBeViewMain cbMain;
        public static CBookmarkList bookmarkList;
        public static string DebugStr = "";

        public static void ShowAlert(string msg)
        {
            MainActivity.r_MainActivity.ShowAlert("WebBe", msg, "OK");
        }

        public static void DebugAlert(string title, string msg, string OKstr)
        {
            MainActivity.r_MainActivity.ShowAlert(title, msg, OKstr);
        }

        /// <summary>
        /// The status bar is hidden by the window's full-screen flag.
        /// </summary>
        public static void SetStatusBarVisible(bool visible)
        {
            var window = MainActivity.r_MainActivity.Window;
            if (visible) {window.ClearFlags(WindowManagerFlags.Fullscreen);}
            else {window.AddFlags(WindowManagerFlags.Fullscreen);}
        }

        public static string GetPackageID()
        {
            return MainActivity.r_MainActivity.GetPackageID();
        }

        public static string GetVersionCode()
        {
            return MainActivity.r_MainActivity.GetVersionCode();
        }

        /// <summary>
        /// Screen width and height in device-independent units.
        /// </summary>
        public static (double x, double y) GetScreenSize()
        {
            var metrics = MainActivity.r_MainActivity.Resources.DisplayMetrics;
            return (metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
        }
    }
}
