/*
 * Bookmark list cell: an icon beside the bookmark's title and URL.
 */
using Xamarin.Forms;

namespace WebBe.ViewCell
{
    public class ViewCell_Img : Xamarin.Forms.ViewCell
    {
        public ViewCell_Img()
        {
            Label title = new Label {FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))};
            // The bindings look up properties by name on the cell's BindingContext, so any item
            // with Title and PageUrl properties, such as CBookmarkElement, fills the cell.
            title.SetBinding(Label.TextProperty, "Title");
            Label url = new Label {FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), TextColor = Color.Gray};
            url.SetBinding(Label.TextProperty, "PageUrl");

            // The 32 by 32 icon is the same for every row; the inner stack has no spacing, so the
            // smaller gray URL sits just under the title.
            View = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Children = {
                    new Image {Source = "icon.png", WidthRequest = 32, HeightRequest = 32},
                    new StackLayout {Spacing = 0, Children = {title, url}}
                }
            };
        }
    }
}
