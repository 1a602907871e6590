/*
 * Loads contracts from the injected data provider into an observable list and handles opening a
 * contract and logging out. The constructor wires both commands and immediately runs the load
 * command. Loading clears and refills Items, guarded by IsBusy so an overlapping request returns
 * at once. Setting SelectedItem pushes a detail page for that contract. Logout swaps the main page
 * for the login page resolved through the service locator.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;

using Xamarin.Forms;
using BPAppMobileApp.Models;
using BPAppMobileApp.Views;
using BPAppMobileApp.API;
using CommonServiceLocator;

namespace BPAppMobileApp.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        private Contract _selectedItem;
        private readonly IServiceDataProvider _provider;
        public ObservableCollection<Contract> Items { get; set; }
        public Command LoadItemsCommand { get; set; }

        public Command LogoutCommand { get; set; }

        public Contract SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Because the backing field is reset to null after each open, this check only
                // filters out null, so picking the same contract twice opens it twice.
                if (_selectedItem != value && (value != null))
                {
                    ExecuteOpenDetail(value);
                    // Clearing the field keeps the getter returning null, so no row stays
                    // selected.
                    _selectedItem = null;
                }
            }
        }

        public ItemsViewModel(IServiceDataProvider provider)
        {
            Title = "Browse";
            Items = new ObservableCollection<Contract>();
            LogoutCommand = new Command(ExecuteLogoutCommand);
#pragma warning disable 4014
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
#pragma warning restore 4014
            this._provider = provider;

            // The load method contains no await, so the whole load runs to completion inside this
            // call, using the provider assigned just above.
            LoadItemsCommand.Execute(null);
        }

        private void ExecuteOpenDetail( Contract contract )
        {
            Application.Current.MainPage.Navigation.PushAsync(new ItemDetailPage(contract.ContractID));
        }

        private void ExecuteLogoutCommand()
        {
            Application.Current.MainPage = ServiceLocator.Current.GetInstance<LoginViewModel>().Page;
        }

        async Task ExecuteLoadItemsCommand()
        {
            // A second load started while one is running is dropped rather than queued.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                Items.Clear();
                var items = _provider.GetContracts();
                foreach (var item in items)
                {
                    Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                // A provider failure is only written to debug output; Items keeps whatever was
                // added before the exception.
                Debug.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
