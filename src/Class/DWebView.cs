/*
 * WebView that keeps the current page title and its Android renderer, and shows a page's element
 * full screen through EnterFullScreenCommand and ExitFullScreenCommand.
 */
using System.Windows.Input;
using Xamarin.Forms;

using WebBe.Droid;

namespace WebBe.Class
{
    public class DWebView : WebView
    {
        public string PageTitle = "";
        public DWebRenderer web_Renderer;

        /// <summary>
        /// By default the view is shown on a modal page, and leaving full screen closes that page.
        /// </summary>
        public ICommand EnterFullScreenCommand { get; set; }
        public ICommand ExitFullScreenCommand { get; set; }

        public DWebView()
        {
            EnterFullScreenCommand = new Command<View>(async (view) => await Navigation.PushModalAsync(new ContentPage {Content = view}));
            ExitFullScreenCommand = new Command(async () => await Navigation.PopModalAsync());
        }
    }
}
