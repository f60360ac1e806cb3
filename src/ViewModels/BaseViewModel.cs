/*
 * Base view model with change notification. SetProperty writes a backing field and raises
 * PropertyChanged only when the value actually changes, and IsBusy and Title use it. DataStore
 * resolves the item store from DependencyService on every access.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using WebBe.Services;

namespace WebBe.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public IDataStore<Models.Item> DataStore => DependencyService.Get<IDataStore<Models.Item>>();

        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// Equality uses the type's default comparer. An equal value changes nothing, raises no
        /// event and returns false. Otherwise the field is set, onChanged runs before the event is
        /// raised, and the method returns true.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the delegate means the null check and the invoke both use the same
            // subscriber list.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
