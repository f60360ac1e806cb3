// Does Android's part for WebBe: creates the [Activity(MainLauncher = true)] activity, calls its
// OnCreate(null), runs the main loop until the app is idle, and prints what the screen shows.
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Xamarin.Forms;

var launcher = typeof(WebBe.App).Assembly.GetTypes().Single(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
var activity = (Activity)Activator.CreateInstance(launcher);
new Instrumentation().CallActivityOnCreate(activity, null);
Looper.RunUntilIdle();

var page = ((CarouselPage)Application.Current.MainPage).CurrentPage;
Console.WriteLine($"Screen: {launcher.Name}, carousel page {((CarouselPage)Application.Current.MainPage).Children.IndexOf(page)} of {((CarouselPage)Application.Current.MainPage).Children.Count}");
Print(page, 1);

static void Print(Element element, int depth)
{
    string shown = element switch
    {
        Label label => $"\"{label.Text}\"",
        Button button => $"\"{button.Text}\"",
        Entry entry => $"\"{entry.Text}\"",
        WebView web => web.Source is UrlWebViewSource url ? url.Url : $"HTML at {((HtmlWebViewSource)web.Source).BaseUrl}",
        _ => ""
    };
    if (element is VisualElement visual && !visual.IsVisible)
        return;
    Console.WriteLine($"{new string(' ', depth * 2)}{element.GetType().Name} {shown}");
    foreach (var child in ((IElementController)element).LogicalChildren)
        Print(child, depth + 1);
}
