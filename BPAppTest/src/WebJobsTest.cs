/*
 * Drives the web app over HTTP as a browser would, using the shared Servers fixture, and checks
 * the results against the service's own API. Each test signs in fresh employees and, where needed,
 * makes one an admin through the API, then asserts on redirect paths, rendered HTML and the stored
 * data. Calls that pages make from script go through Call, which sends the antiforgery token read
 * from the page. Because the servers are shared, tests keep their data apart with fresh e-mails
 * and GUID-based names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using VelreVan.Models.Contract;
using VelreVan.Models.Employee;
using Xunit;
using static BPAppTest.Servers;
using static VelreVanTest.ServiceFactory;

namespace BPAppTest
{
    public class WebJobsTest : IClassFixture<Servers>
    {
        private readonly Servers _servers;

        public WebJobsTest(Servers servers)
        {
            _servers = servers;
        }

        /// <summary>
        /// With redirects followed, this is the path of the last request, which is the page finally
        /// shown.
        /// </summary>
        private static string Path(HttpResponseMessage response) => response.RequestMessage.RequestUri.AbsolutePath;

        private (HttpClient Browser, Employee Employee) SignedIn()
        {
            var email = NewEmail();
            // Registers through the web form, then reads the stored employee back from the service
            // API.
            var browser = _servers.Browser(email);
            return (browser, EmployeeByEmail(_servers.Api, email));
        }

        private (HttpClient Browser, Employee Employee) AdminSignedIn()
        {
            var (browser, employee) = SignedIn();
            // The browser's session picks up the new flag at once because the Admin policy loads
            // the user again on every check.
            employee.IsAdmin = true;
            _servers.Api.PutAsJsonAsync("api/Employee", employee).Result.EnsureSuccessStatusCode();
            return (browser, employee);
        }

        /// <summary>What the layout's call() does: a POST with the page's antiforgery token.</summary>
        private static HttpResponseMessage Call(HttpClient browser, string page, string uri)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, uri);
            // Loads the page, extracts the token from its script with the regex, and sends it in
            // the RequestVerificationToken header. When the pattern is missing, the header is sent
            // empty.
            request.Headers.Add("RequestVerificationToken", Regex.Match(Html(browser.GetAsync(page).Result), "RequestVerificationToken: '([^']+)'").Groups[1].Value);
            return browser.SendAsync(request).Result;
        }

        private int AssignedContract(Employee employee)
        {
            // Creates a uniquely named contract through the API, assigns the employee to it, and
            // returns the contract ID.
            var id = InsertContract(_servers.Api, "Zakázka " + Guid.NewGuid());
            Assign(_servers.Api, id, employee, 0);
            return id;
        }

        [Fact]
        public void Account_RegistersLogsInToTheRightDashboardAndLogsOut_AndRefusesWrongPassword()
        {
            var email = NewEmail();
            var browser = _servers.Web.CreateClient();
            // An empty path shows the login page through the default route.
            Assert.Contains("<h1>Přihlášení</h1>", Html(browser.GetAsync("/").Result));
            var registered = Post(browser, "/Account/Register", ("Email", email), ("Password", Password), ("FirstName", "Eva"), ("LastName", "Malá"));
            // Registration signs the user in and redirects a non-admin to the employee dashboard.
            Assert.Equal("/employee/Employee/Index", Path(registered));
            Assert.Contains("Eva Malá", Html(registered));

            // Logout ends at the root path; without a session, the dashboard then sends the
            // browser to login.
            Assert.Equal("/", Path(browser.GetAsync("/Account/Logout").Result));
            Assert.Equal("/Account/Login", Path(browser.GetAsync("/employee/Employee/Index").Result));
            Assert.Contains("Nesprávný e-mail nebo heslo.", Html(Post(browser, "/Account/Login", ("email", email), ("password", "Spatne123!"))));

            var employee = EmployeeByEmail(_servers.Api, email);
            employee.IsAdmin = true;
            _servers.Api.PutAsJsonAsync("api/Employee", employee).Result.EnsureSuccessStatusCode();
            // Once IsAdmin is set through the API, the next login goes to the admin dashboard,
            // because RedirectToDashboard reads the stored flag.
            Assert.Equal("/Admin/Admin/Index", Path(Post(browser, "/Account/Login", ("email", email), ("password", Password))));
        }

        [Fact]
        public void AdminDashboard_ListsEmployeesAndContracts_ToAnAdminOnly()
        {
            var (browser, employee) = AdminSignedIn();
            var id = InsertContract(_servers.Api, "Sklad " + Guid.NewGuid());
            // A signed-in non-admin gets 404 instead of the admin dashboard.
            Assert.Equal(HttpStatusCode.NotFound, SignedIn().Browser.GetAsync("/Admin/Admin/Index").Result.StatusCode);

            var html = Html(browser.GetAsync("/Admin/Admin/Index").Result);
            Assert.Contains(employee.Email, html);
            // The dashboard links each contract to its detail page by ID.
            Assert.Contains("/Admin/Contract?contractID=" + id, html);
        }

        [Fact]
        public void AdminEmployees_AreEditedWithProfessionsDisabledEnabledAndDeleted()
        {
            var (browser, employee) = AdminSignedIn();
            var form = Html(browser.GetAsync("/Admin/Admin/UpdateEmployee?employeeID=" + employee.Id).Result);
            // The form must offer the profession option with value 1, which the post below uses.
            Assert.Contains("<option value=\"1\">", form);

            // Every employee field is posted under the Employee prefix that model binding expects,
            // and the result is read back through the API.
            Post(browser, "/Admin/Admin/UpdateEmployee", ("Employee.Id", employee.Id), ("Employee.IsEnabled", "true"), ("Employee.FirstName", "Eva"),
                ("Employee.LastName", "Veliká"), ("Employee.Wage", "320"), ("Employee.ProfessionID", "1"), ("Employee.IsAdmin", "true"));
            var edited = EmployeeByEmail(_servers.Api, employee.Email);
            Assert.Equal(("Veliká", 320, 1, true, true), (edited.LastName, edited.Wage, edited.ProfessionID, edited.IsAdmin, edited.IsEnabled));

            // ChangeUserState refuses GET with 405, so it has to be posted with the antiforgery
            // token.
            Assert.Equal(HttpStatusCode.MethodNotAllowed, browser.GetAsync("/Admin/Admin/ChangeUserState?employeeID=" + employee.Id).Result.StatusCode);
            // Each call toggles IsEnabled. The first call disables the account and the dashboard
            // then contains Povolit; the second call enables it again.
            Call(browser, "/Admin/Admin/Index", "/Admin/Admin/ChangeUserState?employeeID=" + employee.Id).EnsureSuccessStatusCode();
            Assert.False(EmployeeByEmail(_servers.Api, employee.Email).IsEnabled);
            Assert.Contains("Povolit", Html(browser.GetAsync("/Admin/Admin/Index").Result));
            Call(browser, "/Admin/Admin/Index", "/Admin/Admin/ChangeUserState?employeeID=" + employee.Id).EnsureSuccessStatusCode();
            Assert.True(EmployeeByEmail(_servers.Api, employee.Email).IsEnabled);

            var other = SignedIn().Employee;
            // Deleting another employee removes their e-mail from the dashboard.
            Call(browser, "/Admin/Admin/Index", "/Admin/Admin/DeleteEmployee?employeeID=" + other.Id).EnsureSuccessStatusCode();
            Assert.DoesNotContain(other.Email, Html(browser.GetAsync("/Admin/Admin/Index").Result));
        }

        [Fact]
        public void AdminContracts_AreAddedShownWithExecutorsAndTotalsAndUpdated_ByAnAdminOnly()
        {
            var (browser, employee) = AdminSignedIn();
            var name = "Portál " + Guid.NewGuid();
            // The Admin policy blocks a non-admin's post, so the service has no contract with this
            // name afterwards.
            Post(SignedIn().Browser, "/Admin/Contract/AddNewContract", ("Contract.Name", name), ("Contract.Price", "1"), ("Contract.DeadlineDate", "2027-04-30"), ("Contract.EstimatedTime", "1"));
            Assert.DoesNotContain(Get<List<Contract>>(_servers.Api, "api/Contract"), x => x.Name == name);
            // For an admin, the new-contract modal renders the Contract.Name field.
            Assert.Contains("Contract.Name", Html(browser.GetAsync("/Admin/Contract/NewContract").Result));
            Post(browser, "/Admin/Contract/AddNewContract", ("Contract.Name", name), ("Contract.Price", "9000"), ("Contract.DeadlineDate", "2027-04-30"), ("Contract.EstimatedTime", "90"));
            var id = Get<List<Contract>>(_servers.Api, "api/Contract").Single(x => x.Name == name).ContractID;
            // These calls produce the totals checked below: 3 hours, costs of 3 × 200 = 600, and
            // 25 as the only state.
            AddTime(_servers.Api, Assign(_servers.Api, id, employee, 200), 3, 25);

            var detail = Html(browser.GetAsync("/Admin/Contract?contractID=" + id).Result);
            Assert.Contains("Eva Malá", detail);
            Assert.Contains("Celkem hodin: 3, celkové náklady: 600 Kč, průměrný stav: 25 %", detail);

            // A POST to the controller's base route reaches UpdateContract, and the price is read
            // back to confirm the change.
            Post(browser, "/Admin/Contract", ("Contract.ContractID", id.ToString()), ("Contract.Name", name + " II"), ("Contract.Price", "9500"), ("Contract.DeadlineDate", "2027-05-31"), ("Contract.EstimatedTime", "95"));
            Assert.Equal(9500, Get<Contract>(_servers.Api, "api/Contract/" + id).Price);
        }

        [Fact]
        public void AdminAssignsAContractTaskToAnEmployee()
        {
            var (browser, employee) = AdminSignedIn();
            var id = InsertContract(_servers.Api, "Účetnictví " + Guid.NewGuid());
            // The assignment modal lists the admin among its employees.
            Assert.Contains(employee.Email, Html(browser.GetAsync("/Admin/Contract/AddEmployeeTask?contractID=" + id).Result));

            // The task's fields are posted under the NewEmployeeTask prefix, after which the
            // employee has exactly this one task.
            Post(browser, "/Admin/Contract/AddEmployeeTask", ("NewEmployeeTask.ContractID", id.ToString()), ("NewEmployeeTask.EmployeeID", employee.Id), ("NewEmployeeTask.EstimatedTime", "12"));
            var task = Assert.Single(Get<List<EmployeeTask>>(_servers.Api, "api/EmployeeTask/" + employee.Id));
            Assert.Equal((id, 12), (task.ContractID, task.EstimatedTime));
        }

        [Fact]
        public void EmployeeDashboard_ListsTheSignedInEmployeesTasks()
        {
            var (browser, employee) = SignedIn();
            var id = AssignedContract(employee);
            // A second employee also gets a contract, so the check below shows that the dashboard
            // lists only the signed-in employee's task.
            AssignedContract(SignedIn().Employee);

            var html = Html(browser.GetAsync("/employee/Employee/Index").Result);
            // The trailing & ensures that the link has exactly this ID: with ID 12, a link for
            // contract 123 would not match.
            Assert.Contains("contractID=" + id + "&", html);
            // Splitting on the task link path and skipping the text before the first link counts
            // the links, and exactly one must remain.
            Assert.Single(html.Split("/employee/Task/TaskDetail").Skip(1));
        }

        [Fact]
        public void TaskDetail_AddsTimeShowsHistoryAndActualState_RefusesAnEmptyForm_AndDeletesTheTime_OfTheSignedInEmployeeOnly()
        {
            var (browser, employee) = SignedIn();
            var id = AssignedContract(employee);
            var taskID = Get<List<EmployeeTask>>(_servers.Api, "api/EmployeeTask/" + employee.Id).Single().EmployeeTaskID;
            // Time, below, builds the task form fields under the Task prefix; only the spent time
            // and the state vary.
            var detailUri = $"/employee/Task/TaskDetail?employeeTaskID={taskID}&contractID={id}&employeeID={employee.Id}";
            (string, string)[] Time(string spendTime, string percentState) => new[] { ("Task.EmployeeTaskID", taskID.ToString()),
                ("Task.ContractID", id.ToString()), ("Task.EmployeeID", employee.Id), ("Task.SpendTime", spendTime), ("Task.PercentState", percentState) };

            // A valid time entry redirects to the employee dashboard.
            Assert.Equal("/employee/Employee/Index", Path(Post(browser, "/employee/Task", Time("2", "10"))));
            Post(browser, "/employee/Task", Time("5", "45"));
            // Empty fields fail validation, and the form is shown again at /employee/Task with the
            // required-field error.
            var refused = Post(browser, "/employee/Task", Time("", ""));
            Assert.Contains("The SpendTime field is required.", Html(refused));
            Assert.Equal("/employee/Task", Path(refused));

            var detail = Html(browser.GetAsync(detailUri).Result);
            // The state shows 45 from the later entry, not a sum of the entries.
            Assert.Contains("Aktuální stav: 45 %", detail);
            // The history lists the newer 5-hour entry before the 2-hour one.
            Assert.True(detail.IndexOf("5 h") < detail.IndexOf("2 h"));

            var other = SignedIn();
            Assign(_servers.Api, id, other.Employee, 0);
            // The second employee posts a form that still names the first employee's task and ID,
            // and the state seen afterwards is 80.
            Post(other.Browser, "/employee/Task", Time("8", "80"));
            Assert.Contains("Aktuální stav: 80 %", Html(other.Browser.GetAsync(detailUri).Result));
            // A deletion by the second employee leaves the first employee's state at 45, so it
            // removes only the signed-in employee's own time.
            Call(other.Browser, detailUri, "/employee/Task/DeleteTimeFromTask?employeeTaskID=" + taskID).EnsureSuccessStatusCode();
            Assert.Contains("Aktuální stav: 45 %", Html(browser.GetAsync(detailUri).Result));

            Call(browser, detailUri, "/employee/Task/DeleteTimeFromTask?employeeTaskID=" + taskID).EnsureSuccessStatusCode();
            // After the first employee's deletion no time remains, and the state falls to 0.
            Assert.Contains("Aktuální stav: 0 %", Html(browser.GetAsync(detailUri).Result));
        }
    }
}
