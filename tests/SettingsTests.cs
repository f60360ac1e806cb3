/*
 * Flips the switches on the second settings page and checks each one twice: the value stored in
 * CrossSettings, and the visible effect on the activity window, the side buttons or the WebView's
 * user agent. A relaunch with kept settings then checks that both the switch and its effect come
 * back. Toggle sets IsToggled and drains the looper, so the switch's handler has run before
 * assertions. The remaining tests cover the rate button and version label, the WebChromeClient
 * custom view shown full screen, and a delayed test notification.
 */
using Android.OS;
using Android.Views;
using DPlug;
using Xamarin.Forms;
using Xunit;

namespace WebBe.Tests
{
    public class SettingsTests
    {
        static void Toggle(string name, bool on)
        {
            TestDevice.Find<Switch>(WS.sp2, name).IsToggled = on;
            Looper.RunUntilIdle();
        }

        /// <summary>
        /// True when the live activity's window has the Fullscreen flag set.
        /// </summary>
        static bool FullScreen => (MainActivity().Window.Attributes.Flags & WindowManagerFlags.Fullscreen) != 0;

        static Droid.MainActivity MainActivity() => Droid.MainActivity.r_MainActivity;

        /// <summary>
        /// The app starts full screen. Turning the status bar on stores true and clears the flag,
        /// the setting survives a relaunch, and turning it off stores false and sets the flag
        /// again.
        /// </summary>
        [Fact]
        public void StatusBarSwitchSavesAndSetsFullScreenFlag()
        {
            TestDevice.Start();
            Assert.True(FullScreen);

            Toggle("sw_ShowStatusBar", true);
            Assert.True(CrossSettings.Current.GetValueOrDefault("ShowStatusBar", false));
            Assert.False(FullScreen);

            TestDevice.Start(keepSettings: true);
            Assert.True(TestDevice.Find<Switch>(WS.sp2, "sw_ShowStatusBar").IsToggled);
            Assert.False(FullScreen);

            Toggle("sw_ShowStatusBar", false);
            Assert.False(CrossSettings.Current.GetValueOrDefault("ShowStatusBar", true));
            Assert.True(FullScreen);
        }

        /// <summary>
        /// The stored value is the opposite of the switch: switching on writes ShowBackFwd false
        /// and blanks both side buttons with a background alpha of 0. Switching off writes true and
        /// restores "&gt;" and "&lt;".
        /// </summary>
        [Fact]
        public void HideBackFwdSwitchSavesOppositeAndChangesSideButtons()
        {
            TestDevice.Start();
            var fwd = TestDevice.Find<Button>(WS.wpage, "btn_Fwd");
            var back = TestDevice.Find<Button>(WS.wpage, "btn_Back");

            Toggle("sw_ShowBackFwd", true);
            // The default is true, so a missing key would fail the assertion as well as a wrong
            // value.
            Assert.False(CrossSettings.Current.GetValueOrDefault("ShowBackFwd", true));
            Assert.Equal(("", ""), (fwd.Text, back.Text));
            Assert.Equal(0, fwd.BackgroundColor.A);

            TestDevice.Start(keepSettings: true);
            Assert.True(TestDevice.Find<Switch>(WS.sp2, "sw_ShowBackFwd").IsToggled);
            Assert.False(CrossSettings.Current.GetValueOrDefault("ShowBackFwd", true));
            // Looked up again because the relaunch built a new WS.wpage, and the buttons found
            // earlier belong to the old one.
            fwd = TestDevice.Find<Button>(WS.wpage, "btn_Fwd");
            back = TestDevice.Find<Button>(WS.wpage, "btn_Back");
            Assert.Equal(("", ""), (fwd.Text, back.Text));

            Toggle("sw_ShowBackFwd", false);
            Assert.True(CrossSettings.Current.GetValueOrDefault("ShowBackFwd", false));
            Assert.Equal((">", "<"), (fwd.Text, back.Text));
        }

        /// <summary>
        /// Desktop mode puts a user agent containing "X11; Linux x86_64" in place. Turning it off
        /// must restore exactly the string captured at start.
        /// </summary>
        [Fact]
        public void DesktopModeSwapsAndRestoresUserAgent()
        {
            TestDevice.Start();
            var settings = WS.wpage.GetWeb().web_Renderer.Control.Settings;
            string original = settings.UserAgentString;

            Toggle("sw_DesktopMode", true);
            Assert.True(CrossSettings.Current.GetValueOrDefault("DesktopMode", false));
            Assert.Contains("X11; Linux x86_64", settings.UserAgentString);

            TestDevice.Start(keepSettings: true);
            // Re-read after the relaunch because the new page has its own WebView settings.
            settings = WS.wpage.GetWeb().web_Renderer.Control.Settings;
            Assert.True(TestDevice.Find<Switch>(WS.sp2, "sw_DesktopMode").IsToggled);
            Assert.True(CrossSettings.Current.GetValueOrDefault("DesktopMode", false));

            Toggle("sw_DesktopMode", false);
            Assert.False(CrossSettings.Current.GetValueOrDefault("DesktopMode", true));
            Assert.Equal(original, settings.UserAgentString);
            WS.wpage.GetWeb().web_Renderer.SetElement(null);
        }

        /// <summary>
        /// The rate button is expected to open the store listing through a market: URI, and the
        /// version label shows version code 1.
        /// </summary>
        [Fact]
        public void RateOpensStoreListingAndVersionShowsVersionCode()
        {
            TestDevice.Start();
            TestDevice.Click(WS.sp2, "btn_Rate");
            Assert.Contains("[open] market://details?id=com.webbe.browser", TestDevice.Output.ToString());
            Assert.Equal("WebBe App Ver :1", TestDevice.Find<Label>(WS.sp2, "lb_Ver").Text);
        }

        /// <summary>
        /// OnShowCustomView is expected to push one modal ContentPage that wraps the given native
        /// view, and OnHideCustomView pops it. Once EnterFullScreenCommand is null, showing the
        /// view pushes nothing, so the full-screen page depends on that command.
        /// </summary>
        [Fact]
        public void CustomViewShowsFullScreenAndHidingReturns()
        {
            TestDevice.Start();
            var web = WS.wpage.GetWeb();
            var chrome = web.web_Renderer.Control.WebChromeClient;
            var video = new Android.Widget.FrameLayout(MainActivity());
            var modals = Application.Current.MainPage.Navigation.ModalStack;

            chrome.OnShowCustomView(video, null);
            Looper.RunUntilIdle();
            var full = Assert.IsType<ContentPage>(Assert.Single(modals));
            Assert.Same(video, Assert.IsType<Xamarin.Forms.Platform.Android.NativeViewWrapper>(full.Content).NativeView);

            chrome.OnHideCustomView();
            Looper.RunUntilIdle();
            Assert.Empty(modals);

            web.EnterFullScreenCommand = null;
            chrome.OnShowCustomView(video, null);
            Looper.RunUntilIdle();
            Assert.Empty(modals);
        }

        [Fact]
        public void TestNotificationShowsAboutFiveSecondsLater()
        {
            TestDevice.Start();
            // Elapsed time is measured on Looper.Now, the looper's clock, not wall time.
            var start = Looper.Now;
            // Nothing is expected after RunUntilIdle(4). The full drain then shows the
            // notification, with 4.5 to 6 seconds of looper time passed.
            WS.wpage.TestNoti();
            Looper.RunUntilIdle(4);
            Assert.DoesNotContain("[notification]", TestDevice.Output.ToString());

            Looper.RunUntilIdle();
            Assert.Contains("[notification] CBB: Text", TestDevice.Output.ToString());
            Assert.InRange((Looper.Now - start).TotalSeconds, 4.5, 6);
        }
    }
}
