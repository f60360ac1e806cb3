/*
 * Async contract for adding items of type T and reading them back.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WebBe.Services
{
    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }
}
