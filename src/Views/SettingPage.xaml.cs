/*
 * Settings page for an in-app web browser, covering URL entry, home page, bookmarks and a purchase
 * gate on setting the home page. The constructor only builds the XAML, so Init must run before the
 * controls work. Every navigation goes through GoToUrl, which turns typed text into a URL or a
 * search, hands it to WS.wpage and switches WS.cbMain to page 0. Purchases are cached in
 * purchasedList, which DoFirstPurchasedTest fills at start and CheckAppIAB fills after a
 * successful purchase.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WebBe.Class;
using WebBe.ViewCell;
using DPlug;

namespace WebBe.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingPage : ContentPage {


		public WebView r_web;


		/// <summary>
		/// Product ID that must be purchased before Set Home saves anything.
		/// </summary>
		public string ksPassSetHomeID = "wb001_sethome";

		public string localPurchasedsuffix = "ds";
		/// <summary>
		/// Product IDs known to be purchased; SetProductPurchased keeps each entry unique.
		/// </summary>
		List<string>    purchasedList = new List<string>();

		public DPurchaseStore dstore = new DPurchaseStore();


		public SettingPage () {
			InitializeComponent ();

		}


		/// <summary>
		/// Configures every control and wires its handler, opens any saved home page, loads
		/// bookmarks and starts the purchase check.
		/// </summary>
		public void Init() {

			lb_UrlTitle.FontAttributes = FontAttributes.Bold;
			lb_UrlTitle.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)) * 2;
			lb_UrlTitle.Text  = "WebUrl";

			edt_url.Placeholder = "Type a URL or Search";
			edt_url.PlaceholderColor = Color.LightGray;
			edt_url.Keyboard = Keyboard.Url;
			edt_url.Text = CrossSettings.Current.GetValueOrDefault("UrlHome","", null);
			edt_url.Completed += (s, e) => {
				GoToUrl(edt_url.Text);
			};

			btn_Clear.Text = "X";
			btn_Clear.WidthRequest = 10;
			btn_Clear.CornerRadius  = (int) (btn_Clear.WidthRequest / 2);
			btn_Clear.CornerRadius  = (int) (btn_Clear.HeightRequest / 2);
			btn_Clear.Clicked += (s, e) => {edt_url.Text = "";};


			btn_Go.Text = ">";
			btn_Go.WidthRequest = 10;
			btn_Go.CornerRadius  = (int) (btn_Go.WidthRequest / 2);
			btn_Go.CornerRadius  = (int) (btn_Go.HeightRequest / 2);
			btn_Go.Clicked += (s, e) => {
				GoToUrl(edt_url.Text);
			};


			btn_Back.Text = "Back";
			btn_Back.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
			btn_Back.CornerRadius  = 5;
			btn_Back.Clicked += (s, e) => {
				WS.wpage.GoBack();
				WS.cbMain.GoToPage(0);
			};

			// Read at Init to open the home page once, and again on each press so a home page
			// saved later by Set Home is used.
			string Homeurl = CrossSettings.Current.GetValueOrDefault("UrlHome","", null);
			btn_Home.CornerRadius  = 5;
			btn_Home.Text = "[Go Home]";
			btn_Home.FontSize = 0.8 * Device.GetNamedSize(NamedSize.Medium, typeof(Label));
			btn_Home.Clicked += (s, e) => {
				Homeurl = CrossSettings.Current.GetValueOrDefault("UrlHome","", null);
				if (Homeurl == "") {WS.wpage.InitWeb();}
				else {WS.wpage.GetWeb().Source = Homeurl;}
				WS.cbMain.GoToPage(0);
			};

			// Opens the saved home page once at start; with none saved the web page keeps its
			// current content.
			if (Homeurl != "") {GoToUrl(Homeurl);}



			btn_SetHome.Text = "[Set Home]";
			btn_SetHome.FontSize = 0.8 * Device.GetNamedSize(NamedSize.Medium, typeof(Label));
			btn_SetHome.CornerRadius  = 5;
			btn_SetHome.Clicked += async (s, e) => {
				bool locbRes = await CheckAppIAB(ksPassSetHomeID);
				if (locbRes) {
					string locsUrl = edt_url.Text;
					if (locsUrl == "http://" || (!locsUrl.StartsWith("http")) ) {locsUrl = "";}
					CrossSettings.Current.AddOrUpdateValue("UrlHome", locsUrl, null);
					WS.ShowAlert("Home page as been updated to  [" + edt_url.Text +"]");
				}
			};

			btn_Back.IsVisible = false;
			btn_Home.IsVisible = true;
			btn_SetHome.IsVisible = true;



			btn_Bookmark.Text = "[Bookmark]";
			btn_Bookmark.FontSize = 0.8 * Device.GetNamedSize(NamedSize.Medium, typeof(Label));
			btn_Bookmark.CornerRadius  = 5;
			btn_Bookmark.Clicked += (s, e) => {
				DWebView locWebSrc = WS.wpage.GetWeb();
				CBookmarkElement locbEl = new CBookmarkElement();
				locbEl.Title = "";
				// Titles longer than 50 characters are cut, so an 80-character title keeps its
				// first 50.
				locbEl.PageName = locWebSrc.PageTitle.Substring(0, (locWebSrc.PageTitle.Length>50 ? 50 : locWebSrc.PageTitle.Length ));
				locbEl.PageUrl  = edt_url.Text;
				// Pipe characters in the name and URL become spaces before the entry is stored.
				if (locbEl.PageName != null) {locbEl.PageName = locbEl.PageName.Replace("|", " ");}
				if (locbEl.PageUrl != null) {locbEl.PageUrl = locbEl.PageUrl.Replace("|", " ");}


				// Empty URLs and local file or data pages are refused, since they cannot be
				// reopened from a bookmark.
				if (locbEl.PageUrl == null || locbEl.PageUrl == "" || locbEl.PageUrl.StartsWith("file") || locbEl.PageUrl.StartsWith("data")) {
					WS.ShowAlert("Cannot bookmark this page");
				}
				else {
					// New bookmarks go first, and the list is saved right after its title is
					// updated.
					WS.bookmarkList.items.Insert(0,locbEl);
					WS.bookmarkList.UpdateTitle();
					WS.bookmarkList.Save();
				}
			};

			lb_Bookmark.Text = "My Bookmarks";
			lv_Bookmark.ItemTemplate = new DataTemplate(() => {return new ViewCell_Img();});
			lv_Bookmark.BindingContext  = WS.bookmarkList;
			lv_Bookmark.ItemSelected +=   (s, e) => {
				var item = (CBookmarkElement) e.SelectedItem;
				GoToUrl(item.PageUrl);
			};
			WS.bookmarkList.Load();



			// Not awaited, so purchasedList may fill only after Init has returned.
			DoFirstPurchasedTest();


			lb_UrlHint.Text = "^ Please enter search text or url";
			lb_UrlHint.TextColor = Color.Red;
			lb_UrlHint.IsVisible = false;
			// The hint shows only while there are fewer than three bookmarks.
			if (WS.bookmarkList.items.Count < 3) {lb_UrlHint.IsVisible = true;}


		}


		public async Task<bool> DoFirstPurchasedTest() {
			// A positive result caches the product, so Set Home does not start a purchase.
			bool wasItemPurchased = await dstore.WasItemPurchased(ksPassSetHomeID, localPurchasedsuffix, 99999999, false);
			if (wasItemPurchased) {
				SetProductPurchased( ksPassSetHomeID);
				return true;
			}
			else {
				return false;
			}
		}
		public void SetProductPurchased(string inProduct) {
			if (!purchasedList.Contains(inProduct)) {purchasedList.Add(inProduct);}
		}




		public void SetSize(int width, int height) {
			if (this.Content != null) {
				this.Content.HorizontalOptions = LayoutOptions.Fill;
				this.Content.VerticalOptions = LayoutOptions.Fill;
			}
			this.WidthRequest = width;
			this.HeightRequest = height;
		}



		public void GoToUrl(string url) {
			url = url.Trim();
			if (url != "" && (!url.StartsWith("http"))) {
				if (url.Contains(".")) {url = "http://" + url;}
				else {
					url = "http://" + "www.google.com/search?q=" + System.Uri.EscapeDataString(url).Replace("%20", "+");
				}
			}

			if (url == "http://" || url == "") {WS.wpage.InitWeb();}
			else {WS.wpage.GoToUrl(url);}
			WS.cbMain.GoToPage(0);
		}




		public void SetUrl(string url) {
			// Local, blank and data pages are ignored so the editor keeps the last real address.
			if (url.StartsWith("file") || url.StartsWith("about") || url.StartsWith("data")) {return;}
			edt_url.Text = url;
		}





		private async Task<bool> CheckAppIAB(string inProduct) {
			// A cached purchase returns at once without contacting the store.
			if (purchasedList.Contains(ksPassSetHomeID)) {return true;}
			else {
				WS.DebugStr += "A3;";
				bool locbRes =  await dstore.MakePurchase(inProduct, localPurchasedsuffix, 30, false);
				// Only a successful purchase is cached; a failure shows an alert and returns
				// false.
				if (locbRes) {SetProductPurchased(inProduct);}
				WS.DebugStr += "A4;";
				if (!locbRes) {WS.DebugAlert("Make Purchase", "Result :" + locbRes, "OK");}
			    return locbRes;
			}
		}

	}
}
