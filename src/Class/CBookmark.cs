/*
 * Bookmarks: each has a page name and URL, and the list is saved through CrossSettings as
 * "name|url|name|url...", which is why '|' is kept out of names and URLs.
 */
using System.Collections.ObjectModel;

using DPlug;

namespace WebBe.Class
{
    public class CBookmarkElement
    {
        public string Title { get; set; }
        public string PageName { get; set; }
        public string PageUrl { get; set; }
    }

    public class CBookmarkList
    {
        public string ksBookmarkKey = "BookmarkList";
        public ObservableCollection<CBookmarkElement> items { get; } = new ObservableCollection<CBookmarkElement>();

        /// <summary>
        /// The shown title is the page name, or the URL when the page has no name.
        /// </summary>
        public void UpdateTitle()
        {
            foreach (CBookmarkElement el in items) {
                el.Title = string.IsNullOrEmpty(el.PageName) ? el.PageUrl : el.PageName;
            }
        }

        public void Save()
        {
            string[] parts = new string[items.Count * 2];
            for (int i = 0; i < items.Count; i++) {
                parts[i * 2] = items[i].PageName;
                parts[i * 2 + 1] = items[i].PageUrl;
            }
            CrossSettings.Current.AddOrUpdateValue(ksBookmarkKey, string.Join("|", parts));
        }

        public void Load()
        {
            items.Clear();
            string saved = CrossSettings.Current.GetValueOrDefault(ksBookmarkKey, "");
            if (saved != "") {
                string[] parts = saved.Split('|');
                for (int i = 0; i + 1 < parts.Length; i += 2) {
                    items.Add(new CBookmarkElement {PageName = parts[i], PageUrl = parts[i + 1]});
                }
            }
            UpdateTitle();
        }
    }
}
