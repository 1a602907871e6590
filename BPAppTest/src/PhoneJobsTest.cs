/*
 * Tests the phone app against the service from Servers. Each test registers a fresh e-mail, points
 * the app's Constants at the service, and drives the pages built in code by setting entry text and
 * running commands directly. Page alerts are published on MessagingCenter under
 * Page.AlertSignalName, and this class collects their titles. xUnit makes a new instance for each
 * test, so each test gets a new e-mail and an empty alert list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using BPAppMobileApp;
using BPAppMobileApp.API;
using BPAppMobileApp.Common;
using BPAppMobileApp.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using static VelreVanTest.ServiceFactory;

namespace BPAppTest
{
    public class PhoneJobsTest : IClassFixture<Servers>
    {
        private readonly Servers _servers;
        private readonly List<string> _alerts = new List<string>();
        private readonly string _email = NewEmail();

        /// <summary>
        /// Forms is initialized once, before any page in this class is built.
        /// </summary>
        static PhoneJobsTest()
        {
            Forms.Init();
        }

        public PhoneJobsTest(Servers servers)
        {
            _servers = servers;
            // Registers the account directly on the service so that the phone login has an account
            // to use. If registration fails, the test stops here.
            _servers.Service.Register(_email).EnsureSuccessStatusCode();
            Constants.BaseURI = servers.ServiceURI + "api/";
            Constants.AuthURI = servers.ServiceURI + "connect/token";
            // Records the title of every alert raised while this instance is subscribed.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => _alerts.Add(alert.Title));
        }

        /// <summary>
        /// A new App on each call gives a new login page and new view models. The outcome of the
        /// login is read from app.MainPage right after the command runs.
        /// </summary>
        private App LoggedIn(string password)
        {
            var app = new App();
            Forms.LoadApplication(app);
            var login = (StackLayout)((LoginPage)app.MainPage).Content;
            var entries = login.Children.OfType<Entry>().ToList();
            entries[0].Text = _email;
            entries[1].Text = password;
            login.Children.OfType<Button>().Single().Command.Execute(null);
            return app;
        }

        /// <summary>
        /// This is valid only after a successful login, when MainPage is a NavigationPage with the
        /// contract list on top.
        /// </summary>
        private static ListView ContractList(App app) => (ListView)((MainPage)((NavigationPage)app.MainPage).CurrentPage).Content;

        [Fact]
        public void Login_OpensTheContracts_AndWrongCredentialsOrNoServerShowTheAlert()
        {
            Assert.IsType<MainPage>(((NavigationPage)LoggedIn(Password).MainPage).CurrentPage);

            // A wrong password keeps the login page and raises exactly one alert.
            var refused = LoggedIn("Spatne123!");
            Assert.IsType<LoginPage>(refused.MainPage);
            Assert.Equal(new[] { "Přihlášení neúspěšné" }, _alerts);

            // Nothing listens on a port that was just released, so the token request fails, the
            // login page stays, and a second alert is raised.
            Constants.AuthURI = $"http://127.0.0.1:{Servers.FreePort()}/connect/token";
            Assert.IsType<LoginPage>(LoggedIn(Password).MainPage);
            Assert.Equal(2, _alerts.Count);
        }

        [Fact]
        public void Browse_ListsTheServicesContracts()
        {
            var name = "Mobil " + Guid.NewGuid();
            InsertContract(_servers.Api, name);

            var shown = ContractList(LoggedIn(Password)).TemplatedItems.Cast<TextCell>().Select(cell => cell.Text);
            Assert.Contains(name, shown);

            ((App)Application.Current).accesToken = "neplatny";
            Assert.Throws<HttpRequestException>(() => new ServiceDataProvider().GetContracts());
        }

        [Fact]
        public void Detail_OpensTheSelectedContractWithTotalsAndExecutors()
        {
            var name = "Detail " + Guid.NewGuid();
            var id = InsertContract(_servers.Api, name);
            // The expected totals follow from these calls: 4 hours, costs of 4 × 150 = 600, and 30
            // as the only state.
            AddTime(_servers.Api, Assign(_servers.Api, id, EmployeeByEmail(_servers.Api, _email), 150), 4, 30);
            var app = LoggedIn(Password);
            var list = ContractList(app);

            // Setting SelectedItem goes through the binding to the view model, which pushes the
            // detail page onto the navigation stack.
            list.SelectedItem = list.ItemsSource.Cast<BPAppMobileApp.Models.Contract>().Single(x => x.Name == name);
            var detail = Assert.IsType<ItemDetailPage>(((NavigationPage)app.MainPage).CurrentPage);
            var labels = ((StackLayout)detail.Content).Children.Cast<Label>().Select(x => x.Text).ToList();
            Assert.Equal(name, detail.Title);
            Assert.Contains("Celkem hodin: 4, náklady: 600 Kč, průměrný stav: 30 %", labels);
            Assert.Contains("Jan Novák: 4 h, 30 %", labels);
        }

        [Fact]
        public void Logout_ReturnsToTheLoginPage()
        {
            var app = LoggedIn(Password);

            ((NavigationPage)app.MainPage).CurrentPage.ToolbarItems.Single().Command.Execute(null);
            Assert.IsType<LoginPage>(app.MainPage);
        }
    }
}
