/*
 * Covers the item view models and pages, plus paging on the main carousel. Pages and view models
 * are built directly and not reached through navigation, and Looper.RunUntilIdle drives their
 * async commands and the carousel timer. Labels returns the text of the Label children directly
 * inside a page's StackLayout, in layout order, which is the order the expected arrays follow.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using WebBe.Models;
using WebBe.ViewModels;
using WebBe.Views;
using Xamarin.Forms;
using Xunit;

namespace WebBe.Tests
{
    public class ItemsTests
    {
        static string[] Labels(ContentPage page) => ((StackLayout)page.Content).Children.OfType<Label>().Select(l => l.Text).ToArray();

        /// <summary>
        /// Activating the new-item page's first toolbar item is expected to add the item to an
        /// ItemsViewModel created earlier and close the modal. A second view model then finds the
        /// item through LoadItemsCommand, and IsBusy is false again after loading.
        /// </summary>
        [Fact]
        public void SavedNewItemIsListedStoredAndLoadedAgain()
        {
            TestDevice.Start();
            var items = new ItemsViewModel();
            var page = new NewItemPage();
            page.Item.Text = "Saved item";
            // The ModalStack reference is taken before the push and checked again after saving to
            // confirm the page closed.
            var modals = Application.Current.MainPage.Navigation.ModalStack;
            Application.Current.MainPage.Navigation.PushModalAsync(page);
            Looper.RunUntilIdle();

            ((IMenuItemController)page.ToolbarItems[0]).Activate();
            Looper.RunUntilIdle();
            Assert.Equal("Saved item", items.Items.Last().Text);
            Assert.Empty(modals);

            var later = new ItemsViewModel();
            later.LoadItemsCommand.Execute(null);
            Looper.RunUntilIdle();
            Assert.Contains(later.Items, i => i.Text == "Saved item");
            Assert.False(later.IsBusy);
        }

        /// <summary>
        /// Given an item, the detail page shows its text and description and uses the text as its
        /// title. The parameterless page shows the sample item instead.
        /// </summary>
        [Fact]
        public void DetailPageShowsGivenItemOrItsSample()
        {
            TestDevice.Start();
            var given = new ItemDetailPage(new ItemDetailViewModel(new Item { Text = "T", Description = "D" }));
            Assert.Equal(new[] { "Text:", "T", "Description:", "D" }, Labels(given));
            Assert.Equal("T", given.Title);

            Assert.Equal(new[] { "Text:", "Item 1", "Description:", "This is an item description." }, Labels(new ItemDetailPage()));
        }

        [Fact]
        public void AboutOpensItsWebAddress()
        {
            TestDevice.Start();
            new AboutViewModel().OpenWebCommand.Execute(null);
            Looper.RunUntilIdle();
            Assert.Contains("[open] https://xamarin.com/platform", TestDevice.Output.ToString());
        }

        /// <summary>
        /// GoToPage(-1) is ignored and leaves page 2. GoToPage(3) on three children wraps to 0.
        /// AddSamplePage appends three pages whose first labels read Red, Green and Blue.
        /// </summary>
        [Fact]
        public void GoToPageWrapsPastEndAndIgnoresNegative()
        {
            TestDevice.Start();
            var main = WS.cbMain;
            main.GoToPage(2);
            Assert.Same(main.Children[2], main.CurrentPage);
            main.GoToPage(-1);
            Assert.Same(main.Children[2], main.CurrentPage);
            main.GoToPage(3);
            Assert.Same(main.Children[0], main.CurrentPage);

            main.AddSamplePage();
            Assert.Equal(new[] { "Red", "Green", "Blue" }, main.Children.Skip(3).Select(p => Labels((ContentPage)p)[0]));
        }

        /// <summary>
        /// The main carousel is expected to still be on page 0 after startup. A carousel built with
        /// 1 moves on its timer: RunUntilIdle(2) gives pages 1 and 2, and RunUntilIdle(1) wraps to
        /// 0.
        /// </summary>
        [Fact]
        public void CarouselAdvancesOnItsTimerOnlyWithWaitSeconds()
        {
            TestDevice.Start();
            Assert.Same(WS.cbMain.Children[0], WS.cbMain.CurrentPage);

            var carousel = new WebBeViewMain(1);
            carousel.Init();
            var shown = new List<int>();
            carousel.CurrentPageChanged += (s, e) => shown.Add(carousel.Children.IndexOf(carousel.CurrentPage));
            ((IPageController)carousel).SendAppearing();
            Looper.RunUntilIdle(2);
            Assert.Equal(new[] { 1, 2 }, shown);
            Looper.RunUntilIdle(1);
            Assert.Equal(new[] { 1, 2, 0 }, shown);

            ((IPageController)carousel).SendDisappearing();
            Looper.RunUntilIdle();
            int count = shown.Count;
            Looper.RunUntilIdle();
            Assert.Equal(count, shown.Count);
        }
    }
}
