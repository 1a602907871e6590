/*
 * Holds the credentials entered on the login page and exchanges them for a bearer token through
 * the data provider. Each instance creates its own LoginPage, passing itself, and exposes that
 * page through Page. On success the app's main page becomes a NavigationPage around MainPage; on
 * failure an alert is shown on the login page.
 */
using BPAppMobileApp.API;
using BPAppMobileApp.Models;
using BPAppMobileApp.Views;
using CommonServiceLocator;
using Xamarin.Forms;

namespace BPAppMobileApp.ViewModels
{
    public class LoginViewModel
    {
        public readonly IServiceDataProvider _provider;

        public LoginViewModel(IServiceDataProvider provider)
        {
            LoginCommand = new Command(LoginCommandExecute);

            _provider = provider;

            Page = new LoginPage(this);
        }

        public Page Page;

        string _login;
        public string Login
        {
            get { return _login; }
            set { _login = value; }
        }

        string _password;
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public Command LoginCommand { get; set; }

        private void LoginCommandExecute()
        {
            // Login and Password are still null here if the page never set them.
            if (_provider.GetBearerToken(Login, Password))
            {
                Application.Current.MainPage = new NavigationPage(ServiceLocator.Current.GetInstance<MainPage>());
            }
            else
            {
                Page.DisplayAlert("Přihlášení neúspěšné", "Nesprávné přihlašovací údaje", "Ok");
            }
        }
    }
}
