/*
 * Drives the bookmark and home-page buttons and checks both the in-memory list on WS.bookmarkList
 * and what persists in CrossSettings. Each test begins with TestDevice.Start, which deletes the
 * settings file unless keepSettings is true, so no test sees another's bookmarks or home page. A
 * second Start with keepSettings relaunches the app on the saved file. Clicks and navigations are
 * followed by Looper.RunUntilIdle so queued UI work finishes before asserting. The home-page tests
 * are gated by a purchase, which one test passes by putting a store that always succeeds into
 * WS.sp.dstore.
 */
using System.IO;
using System.Linq;
using Android.OS;
using DPlug;
using WebBe.Class;
using Xamarin.Forms;
using Xunit;

namespace WebBe.Tests
{
    public class BookmarkTests
    {
        /// <summary>
        /// Evaluated on every access, so after a relaunch it finds the Entry on the current WS.sp
        /// rather than one from the previous start.
        /// </summary>
        static Entry Url => TestDevice.Find<Entry>(WS.sp, "edt_url");

        /// <summary>
        /// Navigates through the settings page and drains the looper, so the page load and the URL
        /// field's update are finished before the bookmark button reads the current page.
        /// </summary>
        static void Open(string url)
        {
            WS.sp.GoToUrl(url);
            Looper.RunUntilIdle();
        }

        /// <summary>
        /// Two pages are bookmarked and expected newest first, with b.com, added second, at index
        /// 0. The '|' in the second URL is expected to come back as a space in both PageUrl and
        /// PageName.
        /// </summary>
        [Fact]
        public void BookmarkAddsNewestFirstShowsSavesAndReopens()
        {
            TestDevice.Start();
            var list = TestDevice.Find<ListView>(WS.sp, "lv_Bookmark");
            Open("http://a.com");
            TestDevice.Click(WS.sp, "btn_Bookmark");
            Open("http://b.com/x|y");
            TestDevice.Click(WS.sp, "btn_Bookmark");

            Assert.Equal(new[] { "http://b.com/x y", "http://a.com" }, WS.bookmarkList.items.Select(b => b.PageUrl));
            Assert.Equal("http://b.com/x y", WS.bookmarkList.items[0].PageName);
            // Looks two levels into the first rendered cell for a Label with the URL, which checks
            // the list's visible text and not just the model.
            var cell = (Xamarin.Forms.ViewCell)list.TemplatedItems[0];
            Assert.Contains(cell.View.LogicalChildren.SelectMany(c => c.LogicalChildren).OfType<Label>(), l => l.Text == "http://b.com/x y");
            Assert.True(TestDevice.Find<Label>(WS.sp, "lb_UrlHint").IsVisible);

            // The relaunch keeps the settings file, so the list checked next can only come from
            // what was saved before.
            TestDevice.Start(keepSettings: true);
            Assert.Equal(new[] { "http://b.com/x y", "http://a.com" }, WS.bookmarkList.items.Select(b => b.PageUrl));
            // Setting SelectedItem does what a tap would; index 1 is a.com because the newest
            // entry is first.
            TestDevice.Find<ListView>(WS.sp, "lv_Bookmark").SelectedItem = WS.bookmarkList.items[1];
            Looper.RunUntilIdle();
            Assert.Equal("http://a.com", WS.wpage.GetWeb().web_Renderer.Control.Url);
        }

        /// <summary>
        /// Empty text, the asset base URL and a data: URI are each expected to be refused with one
        /// alert.
        /// </summary>
        [Fact]
        public void BookmarkRefusesLocalOrEmptyAndCutsLongNames()
        {
            TestDevice.Start();
            foreach (var url in new[] { "", "file:///android_asset/", "data:text/html,x" })
            {
                Url.Text = url;
                TestDevice.Click(WS.sp, "btn_Bookmark");
            }
            Assert.Empty(WS.bookmarkList.items);
            // Split yields one more piece than there are separators, so subtracting 1 counts the
            // alerts: three refusals give 3.
            Assert.Equal(3, TestDevice.Output.ToString().Split("[alert] WebBe: Cannot bookmark this page [OK]").Length - 1);

            // The 19-character prefix plus 60 'a's makes 79 characters. The name is expected cut
            // to the first 50, and the URL is kept whole.
            string longUrl = "http://example.com/" + new string('a', 60);
            Open(longUrl);
            TestDevice.Click(WS.sp, "btn_Bookmark");
            Assert.Equal(longUrl.Substring(0, 50), WS.bookmarkList.items[0].PageName);
            Assert.Equal(longUrl, WS.bookmarkList.items[0].PageUrl);
        }

        /// <summary>
        /// Round trip without the UI: three entries are saved and then loaded into a new list. The
        /// entry with an empty PageName is expected to report its URL as Title, the others keep
        /// their names, and the order is kept.
        /// </summary>
        [Fact]
        public void BookmarkListSaveLoadRoundTrip()
        {
            File.Delete(CrossSettings.PathOf(null));
            var saved = new CBookmarkList();
            saved.items.Add(new CBookmarkElement { PageName = "", PageUrl = "http://a.com" });
            saved.items.Add(new CBookmarkElement { PageName = "B", PageUrl = "http://b.com" });
            saved.items.Add(new CBookmarkElement { PageName = "C", PageUrl = "http://c.com" });
            saved.Save();

            var loaded = new CBookmarkList();
            loaded.Load();
            Assert.Equal(new[] { "http://a.com", "B", "C" }, loaded.items.Select(b => b.Title));
            Assert.Equal(new[] { "http://a.com", "http://b.com", "http://c.com" }, loaded.items.Select(b => b.PageUrl));
        }

        /// <summary>
        /// MakePurchase always reports success, which lets SetHome go ahead as if paid.
        /// </summary>
        class PaidStore : DPurchaseStore
        {
            public override System.Threading.Tasks.Task<bool> MakePurchase(string productId, string suffix, int timeoutSeconds, bool consumable) => System.Threading.Tasks.Task.FromResult(true);
        }

        /// <summary>
        /// With the default store, the three clicks are expected to produce exactly two
        /// failed-purchase alerts, and UrlHome stays empty.
        /// </summary>
        [Fact]
        public void SetHomeStaysLockedUnpaid()
        {
            TestDevice.Start();
            Url.Text = "http://home.org";
            TestDevice.Click(WS.sp, "btn_SetHome");
            TestDevice.Click(WS.sp2, "btn_Restore");
            TestDevice.Click(WS.sp, "btn_SetHome");

            Assert.Equal(2, TestDevice.Output.ToString().Split("[alert] Make Purchase: Result :False [OK]").Length - 1);
            Assert.Equal("", CrossSettings.Current.GetValueOrDefault("UrlHome", ""));
        }

        /// <summary>
        /// Once paid, SetHome stores the Entry text and shows an alert, and btn_Home then loads
        /// that address.
        /// </summary>
        [Fact]
        public void SetHomeWhenPaidSavesHttpAddressOnly()
        {
            TestDevice.Start();
            WS.sp.dstore = new PaidStore();
            Url.Text = "http://home.org";
            TestDevice.Click(WS.sp, "btn_SetHome");
            Assert.Equal("http://home.org", CrossSettings.Current.GetValueOrDefault("UrlHome", ""));
            // The two spaces before the bracket are part of the expected alert text.
            Assert.Contains("[alert] WebBe: Home page as been updated to  [http://home.org] [OK]", TestDevice.Output.ToString());
            TestDevice.Click(WS.sp, "btn_Home");
            Assert.Equal("http://home.org", WS.wpage.GetWeb().web_Renderer.Control.Url);

            Url.Text = "home.org";
            TestDevice.Click(WS.sp, "btn_SetHome");
            // The default is "x", so a result of "" shows that the key was written empty for the
            // address without a scheme, not left unset.
            Assert.Equal("", CrossSettings.Current.GetValueOrDefault("UrlHome", "x"));
        }
    }
}
