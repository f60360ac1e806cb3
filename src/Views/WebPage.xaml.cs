/*
 * Hosts a web view with a local start page, a progress overlay and two side buttons for back and
 * forward. Init builds the start page, applies the saved "ShowBackFwd" setting and wires the side
 * buttons to GoFwd and GoBack, each of which briefly fades its button in and out. OnNavigating and
 * OnNavigated bracket each page load: the first shows the progress bar and pushes the URL onto
 * url_stack, and the second resets the bar and hides it. GoBack uses the web view's own history
 * when it has one and otherwise falls back to url_stack.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WebBe.Class;
using WebBe.Models;
using DPlug;

namespace WebBe.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebPage : ContentPage
    {

        /// <summary>
        /// Holds the URLs seen, newest last: OnNavigating appends to it and GoBack removes from it.
        /// </summary>
        public List <String> url_stack = new List <String>();

        public WebPage() {
            {
                InitializeComponent();
                // InitializeComponent must run first, because Init uses the named controls it
                // creates.
                Init();                
            }
        }

        private void Init() {
            web.HorizontalOptions = LayoutOptions.Fill;
            web.VerticalOptions   = LayoutOptions.FillAndExpand;
            web.BackgroundColor   = Color.Black;

            InitWeb();

            // The setting defaults to true, so the side buttons are shown when it has never been
            // saved.
            Boolean ShowBackFwd = CrossSettings.Current.GetValueOrDefault ("ShowBackFwd", true);
            ShowBackFwdBtn (ShowBackFwd);

            btn_Fwd.Clicked += async (s, e) => {
                StartButtonFade(btn_Fwd, 150);
                GoFwd();
            };
            // The longer 1000 ms fade at startup briefly shows where the buttons are.
            StartButtonFade(btn_Fwd, 1000);

            btn_Back.Clicked += async (s, e) => {
                StartButtonFade(btn_Back, 150);
                GoBack();
            };
            StartButtonFade(btn_Back, 1000);

            ov_Msg.IsVisible  = false;
        }

        public void StartButtonFade() {
            StartButtonFade(btn_Fwd, 150);
            StartButtonFade(btn_Back, 150);
        }

        public async void StartButtonFade(Button btn, uint FadeLen) {
            // The setting is read once per call, so a change made during a fade takes effect on
            // the next fade.
            Boolean ShowBackFwd = CrossSettings.Current.GetValueOrDefault ("ShowBackFwd", true);
            await Task.Delay(200);
            // The first animation takes the alpha up from 0, holds it at 0.8 or below, and runs
            // over FadeLen ms in 16 ms steps; when the buttons are hidden, the alpha stays at 0.
            btn.Animate(
                "colorchange", x => {
                        if (x>0.8) x = 0.8;
                        if (!ShowBackFwd) x = 0;
                        btn.BackgroundColor = Color.FromRgba(0.8, 0.8, 0.8, x);
                        Color c = btn.TextColor;
                        btn.TextColor = Color.FromRgba(c.R, c.G, c.B, x);
                    },
                16, // ms
                FadeLen, // ms
                null,
                null,
                null
            );
            await Task.Delay(200);
            // The second animation fades out: the floor of 0.2 on x keeps 1-x at 0.8 or below, so
            // it starts at the same peak and falls to 0; when the buttons are hidden, x of 1 keeps
            // the alpha at 0.
            btn.Animate(
                "colorchange", x => {
                        if (x<0.2) x=0.2;
                        if (!ShowBackFwd) x = 1;
                        btn.BackgroundColor = Color.FromRgba(0.8, 0.8, 0.8, 1-x);
                        Color c = btn.TextColor;
                        btn.TextColor = Color.FromRgba(c.R, c.G,     c.B, 1-x);
                },
                16, // ms
                FadeLen, // ms
                null,
                null,
                null
            );
        }

        public void OnNavigating(string url) {
            web.PageTitle = url;
            SetLoadingProgressTo();
            url_stack.Add(url);
            WS.sp.SetUrl(url);
        }

        /// <summary>
        /// The bar is reset to 0 over 10 ms so that the next SetLoadingProgressTo starts from empty.
        /// </summary>
        public void OnNavigated(string inPageTitle, string url) {
            web.PageTitle = inPageTitle;
            WS.sp.SetUrl(url);
            pg_loading.ProgressTo(0, 10, Easing.SpringIn);
            ov_Loading.IsVisible = false;
        }

        public void InitWeb() {

            String str = 
        @"
<html>
<meta name='viewport' content='width=device-width, initial-scale= 1.0'> 
<head>
    <style>div {max-width: 320px;}</style>
</head>
<body>
<center>
<div>

<br><br><br><br>        
<br><br>
        <img src='icon180.png'/><br>
        <font size=6>WebBe Browser</font>
<br><br>
Swipe to start --> 
<br>
Tap side for Back/Fwd
<br><br>
        <table width=100%>
        <tr>
          <td>&nbsp</td>
          <td> <a href='http://www.google.com'><img src='i_google.png' width=32/></a></td>
          <td> <a href='http://www.bing.com'><img src='i_bing.png'   width=32 /></a></td> 
          <td> <a href='http://www.apple.com'><img src='i_apple.png'  width=32 /></a></td>
          <td> <a href='http://www.yahoo.com'><img src='i_yahoo.png'  width=32 /></a></td>           
          <td>&nbsp</td>
        </tr>
        </table>
<br><br>
</div>
</center>
</body>
";
            // The start page uses relative image paths, so it depends on the BaseUrl that
            // SetWebSource sets.
            SetWebSource(str);
        }

        public void SetWebSource(String str) {
            HtmlWebViewSource src = new HtmlWebViewSource();
            src.Html = str;

            // BaseUrl comes from the platform IBaseUrl service and is what relative paths such as
            // icon180.png resolve against.
            src.BaseUrl = DependencyService.Get<IBaseUrl>().Get();

            web.Source = src;
        }

        public void SetSize(int width, int height) {
            if (this.Content != null) {            
                this.Content.HorizontalOptions = Xamarin.Forms.LayoutOptions.Fill;
                this.Content.VerticalOptions   = Xamarin.Forms.LayoutOptions.Fill;
            }
            web.WidthRequest  = width;
            web.HeightRequest = height;            
            // The page takes the same requested size as the web view.
            this.WidthRequest  = web.WidthRequest;
            this.HeightRequest = web.HeightRequest;
        }

        public void TestNoti() {
            CrossLocalNotifications.Current.Show("CBB", "Text", 1, DateTime.Now.AddSeconds (5.0f));
        }

        public DWebView GetWeb() {
            return web;
        }

        /// <summary>
        /// Nothing changes when there is no forward history, and url_stack is left as it is here.
        /// </summary>
        public void GoFwd() {
            if (web.CanGoForward) {
                web.GoForward();
                SetLoadingProgressTo();
            }
        }

        public void GoBack() {
            if (web.CanGoBack) {
                if (url_stack.Count>0) {
                    url_stack.RemoveAt(url_stack.Count-1);
                }
                // The target is removed too, as OnNavigating pushes it again for this load.
                if (url_stack.Count>0) {
                    url_stack.RemoveAt(url_stack.Count-1);
                }
                web.GoBack();
                SetLoadingProgressTo();
            } else {
                if (url_stack.Count>0) {
                    url_stack.RemoveAt(url_stack.Count-1);

                    if (url_stack.Count>0) {
                        string url = url_stack[url_stack.Count-1];
                        // The target is removed before loading, so if OnNavigating pushes it again
                        // for this load, it is not listed twice.
                        url_stack.RemoveAt(url_stack.Count-1);
                        GoToUrl(url);
                    }
                }
            }
        }

        public bool GoToUrl(String url) {
            // The source is first set to an empty HTML page, and the URL is then assigned as the
            // source. The method returns true in every case.
            SetWebSource ("<html></html>");
            web.Source = url;
            return true;
        }

        public void SetLoadingProgressTo() {
            ov_Loading.IsVisible = true;
            // The bar rises only to 0.9 over 900 ms; OnNavigated resets it when the page has
            // loaded.
            pg_loading.ProgressTo(0.9, 900, Easing.SpringIn);
        }

        /// <summary>
        /// With val true, the buttons show faint backgrounds and arrow text; with val false, they
        /// have no text and a transparent background.
        /// </summary>
        public void ShowBackFwdBtn(Boolean val) {
            Color c;
            if (val) {
                c = new Color(0.2, 0.2, 0.2, 0.1);
                btn_Fwd.Text = ">";
                btn_Back.Text = "<";
            } else {
                c = Color.Transparent;
                btn_Fwd.Text = "";
                btn_Back.Text = "";
            }
            btn_Fwd.BackgroundColor  = c;
            btn_Back.BackgroundColor = c;
        }
    }
}
