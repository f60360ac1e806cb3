/*
 * Page for a new item: Save sends "AddItem" with the item and closes the page.
 */
using Xamarin.Forms;

using WebBe.Models;

namespace WebBe.Views
{
    public class NewItemPage : ContentPage
    {
        public Item Item { get; set; }

        public NewItemPage()
        {
            Title = "New Item";
            // These defaults show as the fields' starting text, and the two-way Entry and Editor
            // bindings write edits back into this Item.
            Item = new Item {Text = "Item name", Description = "This is an item description."};
            // The page is its own binding context, which is why the binding paths below start with
            // Item.
            BindingContext = this;

            Entry text = new Entry();
            text.SetBinding(Entry.TextProperty, "Item.Text");
            Editor description = new Editor();
            description.SetBinding(Editor.TextProperty, "Item.Description");
            Content = new StackLayout {Spacing = 20, Padding = 15, Children = {new Label {Text = "Text"}, text, new Label {Text = "Description"}, description}};

            ToolbarItems.Add(new ToolbarItem("Save", null, async () => {
                // Subscribers to "AddItem" from NewItemPage receive the edited Item; the page is
                // then popped modally, so it must have been pushed with PushModalAsync.
                MessagingCenter.Send(this, "AddItem", Item);
                await Navigation.PopModalAsync();
            }));
        }
    }
}
