/*
 * Builds the login form in code: two entries bound two-way to the view model's Login and Password,
 * the second one masked, and a button that runs LoginCommand.
 */
using BPAppMobileApp.ViewModels;
using Xamarin.Forms;

namespace BPAppMobileApp.Views
{
    public class LoginPage : ContentPage
    {
        public LoginPage(LoginViewModel viewModel)
        {
            Title = "Přihlášení";
            BindingContext = viewModel;
            var login = new Entry { Placeholder = "E-mail" };
            login.SetBinding(Entry.TextProperty, nameof(LoginViewModel.Login));
            var password = new Entry { Placeholder = "Heslo", IsPassword = true };
            password.SetBinding(Entry.TextProperty, nameof(LoginViewModel.Password));
            Content = new StackLayout { Children = { login, password, new Button { Text = "Přihlásit", Command = viewModel.LoginCommand } } };
        }
    }
}
