/*
 * Builds a read-only contract detail page in code. The constructor fetches the detail
 * synchronously from the locator's provider, then lists the contract's terms, the totals, and one
 * line for each executor.
 */
using BPAppMobileApp.API;
using CommonServiceLocator;
using Xamarin.Forms;

namespace BPAppMobileApp.Views
{
    public class ItemDetailPage : ContentPage
    {
        public ItemDetailPage(int contractID)
        {
            var detail = ServiceLocator.Current.GetInstance<IServiceDataProvider>().GetContractDetail(contractID);
            var contract = detail.Contract;
            Title = contract.Name;
            var layout = new StackLayout();
            // The deadline uses the current culture's short date format.
            layout.Children.Add(new Label { Text = $"{contract.Subject}, termín {contract.DeadlineDate:d}, cena {contract.Price} Kč, odhad {contract.EstimatedTime} h" });
            layout.Children.Add(new Label { Text = $"Celkem hodin: {detail.TotalTime}, náklady: {detail.TotalCosts} Kč, průměrný stav: {detail.AveragePercentState} %" });
            // A null executor list is treated as empty.
            foreach (var executor in detail.ContractExecutors ?? new System.Collections.Generic.List<Models.ContractTask>())
            {
                layout.Children.Add(new Label { Text = $"{executor.Employee.FullName}: {executor.Task.SpendTime} h, {executor.Task.PercentState} %" });
            }
            Content = layout;
        }
    }
}
