/*
 * Code-behind for a detail page whose XAML labels bind to an ItemDetailViewModel, either one the
 * caller supplies or one built around a fixed sample item.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WebBe.ViewModels;

namespace WebBe.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ItemDetailPage : ContentPage
	{
		ItemDetailViewModel viewModel;

		public ItemDetailPage(ItemDetailViewModel viewModel)
		{
			InitializeComponent();

			BindingContext = this.viewModel = viewModel;
		}

		/// <summary>
		/// Without an argument, the page makes its own one-item view model, so the bindings still
		/// have data to show.
		/// </summary>
		public ItemDetailPage()
		{
			InitializeComponent();

			var item = new Models.Item
			{
				Text = "Item 1",
				Description = "This is an item description."
			};

			viewModel = new ItemDetailViewModel(item);
			BindingContext = viewModel;
		}
	}
}
