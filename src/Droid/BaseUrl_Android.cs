using WebBe.Models;

[assembly: Xamarin.Forms.Dependency(typeof(WebBe.Droid.BaseUrl_Android))]

namespace WebBe.Droid
{
    /// <summary>
    /// Local content is served from the app's Assets folder.
    /// </summary>
    public class BaseUrl_Android : IBaseUrl
    {
        public string Get()
        {
            return "file:///android_asset/";
        }
    }
}
