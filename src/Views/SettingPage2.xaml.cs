/*
 * Builds a settings page whose switches save boolean choices through DPlug.CrossSettings and apply
 * them at once through the static WS members. The choices are status bar visibility, hiding the
 * back/forward buttons, and desktop mode on the web renderer. The constructor runs Init, which
 * sets the text, sizes and handlers of the XAML-named controls. Each stored value is read with a
 * default, so a first run shows the status bar off, back/forward buttons shown and desktop mode
 * off. Two buttons restore a store purchase and open the store listing, and SetSize lets a caller
 * fix the page's size.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WebBe.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPage2 : ContentPage
    {
        public SettingPage2()
        {
            InitializeComponent();
            // Must come after InitializeComponent, which creates the lb_, sw_ and btn_ controls
            // that Init configures.
            Init();
        }

        public void Init()
        {

            lb_SP2Title.FontAttributes= FontAttributes.Bold;
            // Twice the platform's Large label size.
            lb_SP2Title.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)) * 2;
            lb_SP2Title.Text = "Setting";

            lb_ShowStatusBar.Text = "Show Status Time";
            lb_ShowStatusBar.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            sw_ShowStatusBar.Scale = 1.2;
            // The handler checks IsToggled rather than which property changed, so any property
            // change on the switch saves and applies its current state again.
            sw_ShowStatusBar.PropertyChanged += (s, e) =>
            {
                if (sw_ShowStatusBar.IsToggled == true)
                {
                    DPlug.CrossSettings.Current.AddOrUpdateValue("ShowStatusBar", true);
                    WS.SetStatusBarVisible(true);
                }
                else
                {
                    DPlug.CrossSettings.Current.AddOrUpdateValue("ShowStatusBar", false);
                    WS.SetStatusBarVisible(false);
                }
            };

            // Visibility is applied directly here because the assignment below raises no change
            // event when the stored value equals the switch's current state. When the value
            // differs, the handler above runs and saves back the value just read.
            var tShow = DPlug.CrossSettings.Current.GetValueOrDefault("ShowStatusBar", false);
            WS.SetStatusBarVisible(tShow);
            sw_ShowStatusBar.IsToggled = tShow;

            lb_ShowBackFwd.Text = "Hide Back/Forwad";
            lb_ShowBackFwd.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            sw_ShowBackFwd.Scale = 1.2;
            // The switch means "hide", so the stored "ShowBackFwd" value is the opposite of
            // IsToggled: switched on saves false. The saved value is loaded before subscribing,
            // as WS.wpage is not yet set while this page is built.
            sw_ShowBackFwd.IsToggled = !DPlug.CrossSettings.Current.GetValueOrDefault("ShowBackFwd", true);
            sw_ShowBackFwd.PropertyChanged += (s, e) =>
            {
                if (sw_ShowBackFwd.IsToggled == true)
                {
                    // Switched on means hidden, so false is stored.
                    DPlug.CrossSettings.Current.AddOrUpdateValue("ShowBackFwd", false);
                    WS.wpage.ShowBackFwdBtn(false);
                }
                else
                {
                    DPlug.CrossSettings.Current.AddOrUpdateValue("ShowBackFwd", true);
                    WS.wpage.ShowBackFwdBtn(true);
                    // Only when the buttons are shown again is StartButtonFade called, after
                    // ShowBackFwdBtn(true).
                    WS.wpage.StartButtonFade();
                }
            };

            lb_DesktopMode.Text = "Desktop Mode";
            lb_DesktopMode.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            sw_DesktopMode.Scale = 1.2;
            sw_DesktopMode.IsToggled = DPlug.CrossSettings.Current.GetValueOrDefault("DesktopMode", false);
            sw_DesktopMode.PropertyChanged += (s, e) =>
            {
                if (sw_DesktopMode.IsToggled == true)
                {
                    DPlug.CrossSettings.Current.AddOrUpdateValue("DesktopMode", true);
                    // The setting goes to the renderer of the web view returned by
                    // WS.wpage.GetWeb.
                    WS.wpage.GetWeb().web_Renderer.SetDesktopMode(true);
                }
                else
                {
                    DPlug.CrossSettings.Current.AddOrUpdateValue("DesktopMode", false);
                    WS.wpage.GetWeb().web_Renderer.SetDesktopMode(false);
                }


            };
            btn_Restore.Text = "[Restore Set Home Purchase]";

            btn_Restore.IsVisible = true;

            btn_Restore.Clicked += async (sender, args) =>
            {
                // Awaits the store's restore for the set-home product. Only a true result marks it
                // purchased through SetProductPurchased; false leaves the purchase state
                // unchanged.
                bool purchased = await WS.sp.dstore.RestorePurchase(WS.sp.ksPassSetHomeID, WS.sp.localPurchasedsuffix);
                if (purchased == true)
                {
                    WS.sp.SetProductPurchased(WS.sp.ksPassSetHomeID);

                }
            };


            btn_Rate.Text = "[Rate Me]";
            btn_Rate.Clicked += (sender, args) =>
            {

                // Opens the store listing for the package ID returned by WS.GetPackageID.
                DPlug.StoreReview.CrossStoreReview.Current.OpenStoreListing(WS.GetPackageID());
            };

            lb_Ver.Text = "WebBe App Ver :" + WS.GetVersionCode();
            lb_Ver.FontSize = 10;

        }

        public void SetSize(int width, int height)
        {
            // With no Content, only the size requests are set.
            if (this.Content != null)
            {
                this.Content.HorizontalOptions = LayoutOptions.Fill;
                this.Content.VerticalOptions = LayoutOptions.Fill;
            }
            this.WidthRequest = width;
            this.HeightRequest = height;
        }
    }


}
