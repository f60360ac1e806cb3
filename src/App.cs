/*
 * The application: registers the item store, creates the bookmark list and shows the carousel,
 * which the user swipes (no auto-advance).
 */
using Xamarin.Forms;

using WebBe.Class;
using WebBe.Services;
using WebBe.Views;

namespace WebBe
{
    public class App : Application
    {
        public App()
        {
            DependencyService.Register<MockDataStore>();
            WS.bookmarkList = new CBookmarkList();
            WS.cbMain = new WebBeViewMain(0);
            WS.cbMain.Init();
            MainPage = WS.cbMain;
        }
    }
}
