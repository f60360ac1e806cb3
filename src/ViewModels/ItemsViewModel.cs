/*
 * Lists items from the data store. LoadItemsCommand refills Items, and the "AddItem" message from
 * NewItemPage adds one item to the list and to the store.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using Xamarin.Forms;

using WebBe.Models;
using WebBe.Views;

namespace WebBe.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        public ObservableCollection<Item> Items { get; set; }
        public Command LoadItemsCommand { get; set; }

        public ItemsViewModel()
        {
            Title = "Browse";
            Items = new ObservableCollection<Item>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());

            // The new item goes into the visible list before the store call is awaited, so a
            // failing store call still leaves it shown.
            MessagingCenter.Subscribe<NewItemPage, Item>(this, "AddItem", async (obj, item) =>
            {
                Items.Add(item);
                await DataStore.AddItemAsync(item);
            });
        }
        
        async Task ExecuteLoadItemsCommand()
        {
            // IsBusy makes overlapping loads return at once, so repeated refresh requests do not
            // add items twice.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The list is cleared before the fetch, so if the fetch fails the list is left
                // empty.
                Items.Clear();
                var items = await DataStore.GetItemsAsync(true);
                foreach (var item in items)
                {
                    Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to debug output; finally resets IsBusy, so the next load
                // can run.
                Debug.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
