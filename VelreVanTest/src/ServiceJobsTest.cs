/*
 * Integration tests drive the VelreVan web API over HTTP, using clients built by the statically
 * imported ServiceFactory helpers. The tests cover tokens, registration, contracts, contract
 * totals, employees, professions and task time. Each test makes fresh emails and Guid-suffixed
 * contract names, because every test in the class shares one running service and its data. Rights
 * are checked by pairing the client from WebApp, which is allowed admin-only calls, with a
 * SignedIn client, which gets Forbidden. Each test sets its data up in order before asserting: a
 * contract, then employees assigned to it, then their time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using VelreVan.Models.Contract;
using VelreVan.Models.Employee;
using VelreVan.Models.Task;
using Xunit;
using static VelreVanTest.ServiceFactory;

namespace VelreVanTest
{
    public class ServiceJobsTest : IClassFixture<ServiceFactory>
    {
        private readonly ServiceFactory _service;

        /// <summary>
        /// xUnit builds one ServiceFactory for the whole class and passes it to every test
        /// instance, so data written by one test stays visible to the others.
        /// </summary>
        public ServiceJobsTest(ServiceFactory service)
        {
            _service = service;
        }

        [Fact]
        public void Token_IsIssuedForThePassword_AndWrongPasswordOrNoTokenIsRefused()
        {
            var email = NewEmail();
            Assert.Equal(HttpStatusCode.OK, _service.Register(email).StatusCode);

            Assert.Equal(HttpStatusCode.OK, _service.RequestToken(email, Password).StatusCode);
            // A wrong password is expected to give BadRequest, not Unauthorized.
            Assert.Equal(HttpStatusCode.BadRequest, _service.RequestToken(email, "Spatne123!").StatusCode);
            // A client made by CreateClient carries no bearer token, so the protected endpoint
            // must answer Unauthorized.
            Assert.Equal(HttpStatusCode.Unauthorized, _service.CreateClient().GetAsync("api/Contract").Result.StatusCode);
        }

        [Fact]
        public void Register_CreatesEmployeeWithDefaultProfession_AndRefusesWeakPasswordOrTakenEmail()
        {
            var email = NewEmail();
            var client = _service.SignedIn(email);

            var employee = EmployeeByEmail(client, email);
            Assert.Equal("Novák", employee.LastName);
            Assert.Equal(VelreVan.Common.Constants.DefaultProfessionID, employee.ProfessionID);
            Assert.Equal(HttpStatusCode.BadRequest, _service.Register(NewEmail(), "abc").StatusCode);
            // This email was registered above, so a second registration must be refused as a
            // duplicate.
            Assert.Equal(HttpStatusCode.BadRequest, _service.Register(email).StatusCode);
        }

        [Fact]
        public void Contracts_AreInsertedListedReadAndUpdated_ByTheAdminOnly()
        {
            var client = _service.WebApp();
            var id = InsertContract(client, "Intranet " + Guid.NewGuid());

            var contract = Get<Contract>(client, "api/Contract/" + id);
            contract.Name = "Intranet 2";
            contract.Price = 2500;
            client.PutAsJsonAsync("api/Contract", contract).Result.EnsureSuccessStatusCode();

            // The updated contract is read back through the list endpoint rather than by id, so
            // the listing is checked as well.
            var updated = Get<List<Contract>>(client, "api/Contract").Single(x => x.ContractID == id);
            Assert.Equal("Intranet 2", updated.Name);
            Assert.Equal(2500, updated.Price);
            // The same contract body sent by a freshly signed-in ordinary user must be Forbidden.
            Assert.Equal(HttpStatusCode.Forbidden, _service.SignedIn(NewEmail()).PutAsJsonAsync("api/Contract", contract).Result.StatusCode);
        }

        [Fact]
        public void ContractDetail_SumsTimeAndCostsOfItsTasks_AndContractWithoutTasksHasZeroes()
        {
            var client = _service.WebApp();
            var id = InsertContract(client, "E-shop " + Guid.NewGuid());
            var first = Assign(client, id, EmployeeByEmail(client, RegisteredEmail()), 200);
            var second = Assign(client, id, EmployeeByEmail(client, RegisteredEmail()), 300);
            AddTime(client, first, 10, 20);
            // The third argument is summed into TotalTime and the fourth is the percent state.
            AddTime(client, second, 5, 61);

            var detail = Get<ContractDetail>(client, "api/ContractDetail/" + id);
            // 10 + 5 hours = 15.
            Assert.Equal(15, detail.TotalTime);
            // Costs are hours times the assigned rate: 10 * 200 + 5 * 300 = 2000 + 1500 = 3500.
            Assert.Equal(10 * 200 + 5 * 300, detail.TotalCosts);
            // The mean of 20 and 61 is 40.5, and the test expects 40, so the fractional part is
            // dropped.
            Assert.Equal(40, detail.AveragePercentState);

            // A contract with no tasks must give zero totals and a zero average rather than fail
            // on an empty set.
            var empty = Get<ContractDetail>(client, "api/ContractDetail/" + InsertContract(client, "Empty " + Guid.NewGuid()));
            Assert.Empty(empty.ContractExecutors);
            Assert.Equal(0, empty.TotalTime);
            Assert.Equal(0, empty.AveragePercentState);
        }

        [Fact]
        public void ContractTask_ListsTheExecutorsOfOneContractOnly()
        {
            var client = _service.WebApp();
            var id = InsertContract(client, "Portal " + Guid.NewGuid());
            var employee = EmployeeByEmail(client, RegisteredEmail());
            Assign(client, id, employee, 100);
            // A second contract with another executor makes sure the endpoint filters by contract
            // id.
            Assign(client, InsertContract(client, "Other " + Guid.NewGuid()), EmployeeByEmail(client, RegisteredEmail()), 100);

            var executor = Assert.Single(Get<List<ContractTask>>(client, "api/ContractTask/" + id));
            Assert.Equal(employee.Id, executor.Employee.Id);
            Assert.Equal(id, executor.Task.ContractID);
        }

        [Fact]
        public void Employees_AreListedReadUpdatedAndDeleted_ByAnAdminOnly()
        {
            var ordinary = _service.SignedIn(NewEmail());
            // RegisteredEmail registers a second account without signing in, so ordinary acts on
            // someone else's record.
            var employee = EmployeeByEmail(ordinary, RegisteredEmail());
            employee.IsAdmin = true;
            Assert.Equal(HttpStatusCode.Forbidden, ordinary.PutAsJsonAsync("api/Employee", employee).Result.StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, ordinary.DeleteAsync("api/Employee/" + employee.Id).Result.StatusCode);
            // The refused update must leave the stored IsAdmin flag false.
            Assert.False(EmployeeByEmail(ordinary, employee.Email).IsAdmin);

            _service.WebApp().PutAsJsonAsync("api/Employee", employee).Result.EnsureSuccessStatusCode();
            // A new token is requested only after the promotion, so the client signs in as an
            // admin.
            var client = _service.Bearer(_service.RequestToken(employee.Email, Password));
            employee.ProfessionID = 1;
            employee.Wage = 350;
            client.PutAsJsonAsync("api/Employee", employee).Result.EnsureSuccessStatusCode();

            var read = Get<Employee>(client, "api/Employee/" + employee.Id);
            Assert.Equal(350, read.Wage);
            Assert.True(read.IsAdmin);
            // ProfessionName must match the name of profession 1 from the profession list.
            Assert.Equal(Get<List<Profession>>(client, "api/Profession").Single(x => x.ProfessionID == 1).Name, read.ProfessionName);
            Assert.Contains(Get<List<Employee>>(client, "api/Employee"), x => x.Id == employee.Id);

            client.DeleteAsync("api/Employee/" + employee.Id).Result.EnsureSuccessStatusCode();
            Assert.DoesNotContain(Get<List<Employee>>(client, "api/Employee"), x => x.Id == employee.Id);
        }

        [Fact]
        public void Professions_AreSeededUpToTheDefaultProfession()
        {
            var client = _service.SignedIn(NewEmail());

            var professions = Get<List<Profession>>(client, "api/Profession");
            // Take(3) relies on the list being ordered by ProfessionID.
            Assert.Equal(new[] { 1, 2, 3 }, professions.Select(x => x.ProfessionID).Take(3));
        }

        [Fact]
        public void EmployeeTask_IsAssignedGetsTimeWithHistoryNewestFirst_AndItsTimeIsDeleted()
        {
            var client = _service.WebApp();
            var id = InsertContract(client, "CRM " + Guid.NewGuid());
            var employee = EmployeeByEmail(client, RegisteredEmail());
            var task = Assign(client, id, employee, 100);
            AddTime(client, task, 3, 10);
            AddTime(client, task, 4, 35);

            var assigned = Assert.Single(Get<List<EmployeeTask>>(client, "api/EmployeeTask/" + employee.Id));
            // SpendTime is the sum of both entries, 3 + 4 = 7, and PercentState is the latest
            // value, 35.
            Assert.Equal(7, assigned.SpendTime);
            Assert.Equal(35, assigned.PercentState);
            var history = Get<List<TaskSpendTimeHistory>>(client, $"api/EmployeeTask/contractID={id}&employeeID={employee.Id}");
            // The history is expected newest first, so 35 comes before 10.
            Assert.Equal(new[] { 35, 10 }, history.Select(x => x.PercentState));

            var otherEmail = NewEmail();
            var other = _service.SignedIn(otherEmail);
            Assign(client, id, EmployeeByEmail(client, otherEmail), 100);
            // The other user sends the first employee's EmployeeID in the body.
            AddTime(other, new EmployeeTask { ContractID = id, EmployeeID = employee.Id }, 9, 90);
            // The first employee's history must not change after the other user's entry.
            Assert.Equal(new[] { 35, 10 }, Get<List<TaskSpendTimeHistory>>(client, $"api/EmployeeTask/contractID={id}&employeeID={employee.Id}").Select(x => x.PercentState));
            // Through the other user's client the listing shows a single task holding the 9 hours,
            // so the time landed on the caller's own assignment.
            Assert.Equal(9, Get<List<EmployeeTask>>(other, "api/EmployeeTask/" + employee.Id).Single().SpendTime);
            Assert.Equal(HttpStatusCode.Forbidden, other.DeleteAsync("api/EmployeeTask/" + assigned.EmployeeTaskID).Result.StatusCode);

            client.DeleteAsync("api/EmployeeTask/" + assigned.EmployeeTaskID).Result.EnsureSuccessStatusCode();
            Assert.Empty(Get<List<TaskSpendTimeHistory>>(client, $"api/EmployeeTask/contractID={id}&employeeID={employee.Id}"));
            // Deleting by EmployeeTaskID removes the task's time entries but keeps the assignment,
            // so its SpendTime drops to 0.
            Assert.Equal(0, Get<List<EmployeeTask>>(client, "api/EmployeeTask/" + employee.Id).Single().SpendTime);
        }

        /// <summary>
        /// EnsureSuccessStatusCode throws if registration fails, so a test stops at setup and never
        /// asserts on an account that was never made.
        /// </summary>
        private string RegisteredEmail()
        {
            var email = NewEmail();
            _service.Register(email).EnsureSuccessStatusCode();
            return email;
        }
    }
}
