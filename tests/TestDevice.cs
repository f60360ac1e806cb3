// Starts WebBe on the stand-in device as Android does, with fresh settings, and records what the
// device prints (alerts, opened URIs, notifications).
using System;
using System.IO;
using Android.App;
using Android.OS;
using WebBe.Droid;
using Xamarin.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WebBe.Tests
{
    public static class TestDevice
    {
        public static StringWriter Output;

        public static MainActivity Start(bool keepSettings = false)
        {
            if (!keepSettings)
                File.Delete(DPlug.CrossSettings.PathOf(null));
            Console.SetOut(Output = new StringWriter());
            var activity = new MainActivity();
            new Instrumentation().CallActivityOnCreate(activity, null);
            Looper.RunUntilIdle();
            return activity;
        }

        public static T Find<T>(Page page, string name) where T : Element => page.FindByName<T>(name);

        public static void Click(Page page, string button)
        {
            ((IButtonController)page.FindByName<Button>(button)).SendClicked();
            Looper.RunUntilIdle();
        }
    }
}
