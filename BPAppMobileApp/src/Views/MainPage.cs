/*
 * Shows the contracts from ItemsViewModel.Items in a list. Each row shows a contract's name and
 * subject, selecting a row writes SelectedItem to the view model, and the single toolbar item runs
 * the logout command.
 */
using BPAppMobileApp.Models;
using BPAppMobileApp.ViewModels;
using Xamarin.Forms;

namespace BPAppMobileApp.Views
{
    public class MainPage : ContentPage
    {
        public MainPage(ItemsViewModel viewModel)
        {
            BindingContext = viewModel;
            Title = viewModel.Title;
            var list = new ListView { ItemTemplate = new DataTemplate(typeof(TextCell)) };
            list.ItemTemplate.SetBinding(TextCell.TextProperty, nameof(Contract.Name));
            list.ItemTemplate.SetBinding(TextCell.DetailProperty, nameof(Contract.Subject));
            list.SetBinding(ListView.ItemsSourceProperty, nameof(ItemsViewModel.Items));
            list.SetBinding(ListView.SelectedItemProperty, nameof(ItemsViewModel.SelectedItem));
            ToolbarItems.Add(new ToolbarItem { Text = "Odhlásit", Command = viewModel.LogoutCommand });
            Content = list;
        }
    }
}
