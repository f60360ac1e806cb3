// Replacement for DPlug, the app maker's plug-in bundle, which is not served. CrossSettings really
// persists values in a small file per app; DPurchaseStore is a billing stand-in that answers unpaid;
// CrossLocalNotifications shows a notification on the stand-in device when it is due;
// CrossStoreReview opens the store listing; PermissionsImplementation completes pending requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Android.OS;

namespace DPlug
{
    public class CrossSettings
    {
        public static CrossSettings Current { get; } = new CrossSettings();

        /// <summary>Each file name is its own settings file beside the app; null is the default one.</summary>
        public static string PathOf(string fileName) => Path.Combine(AppContext.BaseDirectory, (fileName ?? "settings") + ".json");

        static Dictionary<string, JsonElement> Read(string fileName)
        {
            string path = PathOf(fileName);
            return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
        }

        public T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null)
        {
            return Read(fileName).TryGetValue(key, out var value) ? value.Deserialize<T>() : defaultValue;
        }

        public bool AddOrUpdateValue<T>(string key, T value, string fileName = null)
        {
            var values = Read(fileName);
            values[key] = JsonSerializer.SerializeToElement(value);
            File.WriteAllText(PathOf(fileName), JsonSerializer.Serialize(values));
            return true;
        }
    }

    /// <summary>Billing stand-in: nothing was bought, and purchases and restores fail.</summary>
    public class DPurchaseStore
    {
        public virtual Task<bool> WasItemPurchased(string productId, string suffix, int verifyCount, bool consumable) => Task.FromResult(false);
        public virtual Task<bool> MakePurchase(string productId, string suffix, int timeoutSeconds, bool consumable) => Task.FromResult(false);
        public virtual Task<bool> RestorePurchase(string productId, string suffix) => Task.FromResult(false);
    }

    public class CrossLocalNotifications
    {
        public static CrossLocalNotifications Current { get; } = new CrossLocalNotifications();

        /// <summary>Shown ("[notification] title: body") on the device's main thread when due.</summary>
        public void Show(string title, string body, int id, DateTime notifyTime)
        {
            var delay = notifyTime - DateTime.Now;
            Looper.Post(() => Console.WriteLine($"[notification] {title}: {body}"), delay < TimeSpan.Zero ? TimeSpan.Zero : delay);
        }
    }
}

namespace DPlug.StoreReview
{
    public class CrossStoreReview
    {
        public static CrossStoreReview Current { get; } = new CrossStoreReview();
        public void OpenStoreListing(string appId) => Xamarin.Forms.Device.OpenUri(new Uri("market://details?id=" + appId));
    }
}

namespace DPlug.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>Requests waiting for the activity's result, by request code.</summary>
        public readonly Dictionary<int, TaskCompletionSource<Android.Content.PM.Permission[]>> Pending = new Dictionary<int, TaskCompletionSource<Android.Content.PM.Permission[]>>();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            if (Pending.Remove(requestCode, out var request))
                request.SetResult(grantResults);
        }
    }
}
