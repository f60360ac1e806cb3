/*
 * Names the page "About" and exposes a command that opens a fixed web address.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace WebBe.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "About";

            OpenWebCommand = new Command(() => Device.OpenUri(new Uri("https://xamarin.com/platform")));
        }

        public ICommand OpenWebCommand { get; }
    }
}
