/*
 * Single launcher activity that hosts the Forms app and exposes small helpers to shared code.
 * OnCreate stores itself in the static r_MainActivity, turns on hardware acceleration, sets the
 * tab and toolbar layouts, then starts Forms and loads App. The back key and permission results
 * are handed to other components instead of the default handling.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace WebBe.Droid
{
    /// <summary>
    /// With these configuration changes Android does not restart the activity on rotation or
    /// resize, and SingleTop reuses the instance already on top.
    /// </summary>
    [Activity(Label = "WebBe", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,  LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public static MainActivity r_MainActivity;
        protected override void OnCreate(Bundle bundle)
        {
            // Each new instance replaces the static reference that the helper methods are reached
            // through.
            r_MainActivity = this;
            Window.SetFlags(WindowManagerFlags.HardwareAccelerated, WindowManagerFlags.HardwareAccelerated);
            // Both layouts must be set before base.OnCreate, which uses them.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(bundle);
            
            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed is never called, so the default finishing of the activity does
            // not happen here.
            WS.wpage.GoBack();
            return;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            DPlug.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }


        //----- uti for APP -----
        public void ShowAlert(string title, string msg, string OKstr)
        {
            // Posted to the main thread so it can be called from any thread; the method returns
            // before the dialog is shown.
            Device.BeginInvokeOnMainThread(() =>
            {
                var built_alert = new Android.App.AlertDialog.Builder(this).Create();
                built_alert.SetTitle(title);
                built_alert.SetMessage(msg);
                built_alert.SetButton(OKstr, (c, ev) =>
                {
                    return;
                });
                built_alert.Show();
            });
            return;
        }

        public string GetVersionCode()
        {
            var packageInfo = PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.Activities);
            if (packageInfo != null)
            {
                return packageInfo.VersionCode.ToString();
            }
            // Returns an empty string when no package info is available.
            return "";
        }

        public string GetPackageID()
        {
            return PackageName;
        }

    }
}
