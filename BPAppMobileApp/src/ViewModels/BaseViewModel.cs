/*
 * A base for view models in which IsBusy and Title raise PropertyChanged through SetProperty, so
 * bound views update.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BPAppMobileApp.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            // Always raises the event, even when the value has not changed. CallerMemberName fills
            // in the calling property's name.
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
