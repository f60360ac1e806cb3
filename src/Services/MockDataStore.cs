/*
 * Item store kept in memory.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using WebBe.Models;

namespace WebBe.Services
{
    public class MockDataStore : IDataStore<Item>
    {
        List<Item> items = new List<Item>();

        public async Task<bool> AddItemAsync(Item item)
        {
            items.Add(item);
            // Always reports true; Task.FromResult is already complete, so the await does not
            // wait.
            return await Task.FromResult(true);
        }

        public async Task<IEnumerable<Item>> GetItemsAsync(bool forceRefresh = false)
        {
            // Hands back the stored list itself and ignores forceRefresh, so items added later
            // also appear through it.
            return await Task.FromResult(items);
        }
    }
}
