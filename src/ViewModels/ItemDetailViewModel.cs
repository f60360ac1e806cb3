/*
 * Holds one item for a detail view and uses the item's text as the title.
 */
using WebBe.Models;

namespace WebBe.ViewModels
{
    public class ItemDetailViewModel : BaseViewModel
    {
        public Item Item { get; set; }
        public ItemDetailViewModel(Item item = null)
        {
            // When no item is given, Title becomes null.
            Title = item?.Text;
            Item = item;
        }
    }
}
