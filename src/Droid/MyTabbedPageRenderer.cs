/*
 * Renderer registered for every TabbedPage; it keeps the page as an IPageController and holds its
 * internal child list once an element is attached. The draw and tab-icon overrides only call the
 * base class. SetTabIcons maps each page's Icon name to a drawable resource by reflection and sets
 * it on the matching action-bar tab.
 */
using Android.App;
using Android.Content;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Xamarin.Forms.Platform.Android.AppCompat.Tabs;
using System.Collections.ObjectModel;
using Android.Graphics;

[assembly: ExportRenderer(typeof(TabbedPage), typeof(WebBe.Droid.MyTabbedPageRenderer))]

namespace WebBe.Droid
{
    public class MyTabbedPageRenderer : TabbedPageRenderer
    {
        ObservableCollection<Element> children;
        IPageController controller;

        public MyTabbedPageRenderer(Context context) : base(context)
        {
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            base.DispatchDraw(canvas);
        }

        private void SetTabIcons()
        {
            var tabbedPage = Element as TabbedPage;
            if (tabbedPage == null)
                return;

            var activity = Context as Android.App.Activity;
            // Runs only when the hosting activity has a framework ActionBar with at least one tab.
            if (activity != null && activity.ActionBar != null && activity.ActionBar.TabCount > 0)
            {
                for (var i = 0; i < tabbedPage.Children.Count; i++)
                {
                    ActionBar.Tab tab = activity.ActionBar.GetTabAt(i);
                    Page page = tabbedPage.Children[i];
                    if (tab != null && page != null && page.Icon != null)
                    {
                        // Finds a field on Resource.Drawable named after the icon file; if no
                        // field has that name, GetField returns null and GetValue throws.
                        int iconId = (int)typeof(Resource.Drawable).GetField(page.Icon).GetValue(null);
                        // Only positive resource ids are applied.
                        if (iconId > 0)
                        {
                            tab.SetIcon(iconId);
                        }
                    }
                }
            }
        }

        protected override void SetTabIcon(global::Android.Support.Design.Widget.TabLayout.Tab tab, FileImageSource icon)
        {
            base.SetTabIcon(tab, icon);
        }
        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // The TabbedPage element is stored through its IPageController interface so
                // InternalChildren can be read.
                controller = Element;
                children = controller.InternalChildren;
            }
        }
    }
}
