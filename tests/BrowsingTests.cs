using System.Collections.Generic;
using System.IO;
using Android.OS;
using DPlug;
using Xamarin.Forms;
using Xunit;

namespace WebBe.Tests
{
    public class BrowsingTests
    {
        static Entry Url => TestDevice.Find<Entry>(WS.sp, "edt_url");
        /// <summary>
        /// Re-resolved on each read, because a relaunch rebuilds WS.wpage and its renderer.
        /// </summary>
        static string Native => WS.wpage.GetWeb().web_Renderer.Control.Url;

        static void Type(string text)
        {
            Url.Text = text;
            ((IEntryController)Url).SendCompleted();
            Looper.RunUntilIdle();
        }

        [Fact]
        public void EnterLoadsPageWithProgressAndReturnsToWebPage()
        {
            TestDevice.Start();
            var overlay = TestDevice.Find<ContentView>(WS.wpage, "ov_Loading");
            var shown = new List<bool>();
            // Every IsVisible change is recorded, because the overlay is hidden again by the time
            // the assertions run and its final state alone would miss the show.
            overlay.PropertyChanged += (s, e) => { if (e.PropertyName == "IsVisible") shown.Add(overlay.IsVisible); };
            WS.cbMain.GoToPage(1);

            Type("example.com");

            Assert.Equal("http://example.com", Native);
            Assert.Equal("http://example.com", Url.Text);
            Assert.Same(WS.cbMain.Children[0], WS.cbMain.CurrentPage);
            Assert.Contains(true, shown);
            Assert.False(overlay.IsVisible);
        }

        /// <summary>
        /// Text that is not an address is trimmed and searched with '+' between the words: "  cats
        /// and dogs " becomes q=cats+and+dogs. An https URL loads unchanged, and whitespace alone
        /// reloads the HTML start page.
        /// </summary>
        [Fact]
        public void GoButtonSearchesAndBlankReloadsStartPage()
        {
            TestDevice.Start();
            Url.Text = "  cats and dogs ";
            TestDevice.Click(WS.sp, "btn_Go");
            Assert.Equal("http://www.google.com/search?q=cats+and+dogs", Native);

            Type("https://example.org/a");
            Assert.Equal("https://example.org/a", Native);

            Type(" ");
            Assert.IsType<HtmlWebViewSource>(WS.wpage.GetWeb().Source);
            Assert.Equal("file:///android_asset/", Native);
        }

        [Fact]
        public void SetUrlSkipsLocalPagesAndClearEmptiesField()
        {
            TestDevice.Start();
            WS.sp.SetUrl("http://a.com");
            foreach (var local in new[] { "file:///android_asset/", "about:blank", "data:text/html,x" })
                WS.sp.SetUrl(local);
            Assert.Equal("http://a.com", Url.Text);

            TestDevice.Click(WS.sp, "btn_Clear");
            Assert.Equal("", Url.Text);
        }

        /// <summary>
        /// After a.com and then b.com, one back press from the side button and one from the
        /// activity's back key are expected to leave a.com loaded. Two forward clicks reach b.com,
        /// and the Entry follows.
        /// </summary>
        [Fact]
        public void SideButtonsAndBackKeyWalkHistory()
        {
            var activity = TestDevice.Start();
            Type("a.com");
            Type("b.com");

            TestDevice.Click(WS.wpage, "btn_Back");
            activity.OnBackPressed();
            Looper.RunUntilIdle();
            Assert.Equal("http://a.com", Native);

            TestDevice.Click(WS.wpage, "btn_Fwd");
            TestDevice.Click(WS.wpage, "btn_Fwd");
            Assert.Equal("http://b.com", Native);
            Assert.Equal("http://b.com", Url.Text);
        }

        /// <summary>
        /// With no WebView history, GoBack is expected to load the address before the last one
        /// pushed. The assertion fixes the whole url_stack afterward, including the start-page
        /// entries already there from startup.
        /// </summary>
        [Fact]
        public void BackWithoutHistoryUsesUrlStack()
        {
            TestDevice.Start();
            Assert.False(WS.wpage.GetWeb().CanGoBack);
            WS.wpage.url_stack.Add("http://a.com");
            WS.wpage.url_stack.Add("http://b.com");

            WS.wpage.GoBack();
            Looper.RunUntilIdle();

            Assert.Equal("http://a.com", Native);
            Assert.Equal(new[] { "file:///android_asset/", "file:///android_asset/", "http://a.com" }, WS.wpage.url_stack);
        }

        /// <summary>
        /// Without UrlHome, btn_Home reloads the HTML start page. Once UrlHome is stored and the
        /// app relaunched, it loads that address and brings carousel page 0 forward from page 1.
        /// </summary>
        [Fact]
        public void GoHomeOpensSavedHomeOrStartPage()
        {
            TestDevice.Start();
            Type("a.com");
            TestDevice.Click(WS.sp, "btn_Home");
            Assert.IsType<HtmlWebViewSource>(WS.wpage.GetWeb().Source);

            // The settings file is deleted first, so UrlHome is the only value the relaunch reads.
            File.Delete(CrossSettings.PathOf(null));
            CrossSettings.Current.AddOrUpdateValue("UrlHome", "http://home.org");
            TestDevice.Start(keepSettings: true);
            Type("a.com");
            WS.cbMain.GoToPage(1);
            TestDevice.Click(WS.sp, "btn_Home");
            Assert.Equal("http://home.org", Native);
            Assert.Same(WS.cbMain.Children[0], WS.cbMain.CurrentPage);
        }
    }
}
