/*
 * Checks the state right after launch: the main page is the three-child carousel held in
 * WS.cbMain, and all three WS pages exist. The WebView is bound to its renderer, its HTML source
 * and native URL are the asset base, the start URL is in url_stack, and the loading overlay is
 * hidden.
 */
using Android.Webkit;
using Xamarin.Forms;
using Xunit;

namespace WebBe.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsCarouselAndLoadsStartPage()
        {
            TestDevice.Start();

            var main = (CarouselPage)Application.Current.MainPage;
            Assert.Same(WS.cbMain, main);
            Assert.Equal(3, main.Children.Count);
            Assert.NotNull(WS.wpage);
            Assert.NotNull(WS.sp);
            Assert.NotNull(WS.sp2);
            var web = WS.wpage.GetWeb();
            // The renderer's Element pointing back to this WebView shows that the renderer is
            // bound to the instance the page holds.
            Assert.Same(web, web.web_Renderer.Element);
            var source = Assert.IsType<HtmlWebViewSource>(web.Source);
            Assert.Equal("file:///android_asset/", source.BaseUrl);
            var native = web.web_Renderer.Control;
            Assert.Equal("file:///android_asset/", native.Url);
            Assert.Contains("file:///android_asset/", WS.wpage.url_stack);
            Assert.False(TestDevice.Find<ContentView>(WS.wpage, "ov_Loading").IsVisible);
        }
    }
}
