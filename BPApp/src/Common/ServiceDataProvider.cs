/*
 * Talks to a remote JSON web service over HTTP about employees, contracts, professions and
 * employee task time, blocking on each asynchronous call. Every public method first calls
 * CreateClient, which requests a client-credentials token and returns a new HttpClient that
 * carries the bearer token. The method then appends a resource path to the configured base URI and
 * sends the request. It either deserializes the response body with Json.NET or, for inserts and
 * updates, sends the argument serialized as a UTF-8 JSON body. Nothing is cached, so each call
 * costs a token round trip plus the request itself.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using BPApp.Areas.Admin.Models;
using BPApp.Areas.Employee.Models;
using BPApp.Models;
using BPApp.Models.EF;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace BPApp.Common
{
    public class ServiceDataProvider : IServiceDataProvider
    {
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Endpoint paths are joined to this value by plain string concatenation, so it must end
        /// with a slash: ".../api/" + "Employee" gives ".../api/Employee", while ".../api" would
        /// give ".../apiEmployee".
        /// </summary>
        private readonly string _baseURI;

        public ServiceDataProvider(IConfiguration configuration)
        {
            _configuration = configuration;
            _baseURI = configuration.GetSection("WebService:baseURI").Value;
        }

        /// <summary>A client that carries the bearer token the service gives for the web app's client credentials.</summary>
        private HttpClient CreateClient()
        {
            var client = new HttpClient();
            // The token request is sent as form data and its body is read synchronously through
            // .Result. A transport failure therefore surfaces as an AggregateException in
            // whichever public method called CreateClient.
            var response = client.PostAsync(_configuration["WebService:tokenURI"], new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "client_credentials",
                ["client_id"] = _configuration["WebService:clientId"],
                ["client_secret"] = _configuration["WebService:clientSecret"]
            })).Result.Content.ReadAsStringAsync().Result;
            // Reads access_token from the token JSON by dictionary indexer, which throws
            // KeyNotFoundException if the service's reply has no such field.
            var token = JsonConvert.DeserializeObject<Dictionary<string, string>>(response)["access_token"];
            // Set as a default header, so every later request sent through this client carries the
            // token.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return client;
        }

        #region Admin

        public List<Employee> GetAllEmployees()
        {
            // The client lives only for this call and is disposed when the using block ends, so
            // the token is never reused across methods.
            using (var client = CreateClient())
            {
                // The status code is not inspected. Whatever body comes back is passed to the
                // deserializer as it is.
                var response = client.GetAsync(_baseURI + "Employee").Result.Content.ReadAsStringAsync().Result;
                List<Employee> model = JsonConvert.DeserializeObject<List<Employee>>(response);
                return model;
            }
        }

        public List<Contract> GetAllContracts()
        {
            using (var client = CreateClient())
            {
                var response = client.GetAsync(_baseURI + "Contract").Result.Content.ReadAsStringAsync().Result;
                List<Contract> model = JsonConvert.DeserializeObject<List<Contract>>(response);
                return model;
            }
        }

        public void DeleteEmployee(string employeeID)
        {
            using (var client = CreateClient())
            {
                // Wait blocks until the delete completes. The response is not read, so only a
                // transport failure, raised as AggregateException, reaches the caller.
                client.DeleteAsync(_baseURI + $"Employee/{employeeID}").Wait();
            }
        }

        public Employee GetEmployee(string employeeID)
        {
            using (var client = CreateClient())
            {
                var response = client.GetAsync(_baseURI + $"Employee/{employeeID}").Result.Content.ReadAsStringAsync().Result;
                Employee model = JsonConvert.DeserializeObject<Employee>(response);
                return model;
            }
        }

        public Employee GetEmployeeByEmail(string email)
        {
            using (var client = CreateClient())
            {
                // The address goes into a path segment prefixed with "email=", not into a query
                // string, giving a URL such as Employee/email=<address>.
                var response = client.GetAsync(_baseURI + $"Employee/email={email}").Result.Content.ReadAsStringAsync().Result;
                Employee model = JsonConvert.DeserializeObject<Employee>(response);
                return model;
            }
        }

        public List<Profession> GetProfessions()
        {
            using (var client = CreateClient())
            {
                var response = client.GetAsync(_baseURI + "Profession").Result.Content.ReadAsStringAsync().Result;
                List<Profession> model = JsonConvert.DeserializeObject<List<Profession>>(response);
                return model;
            }
        }

        public void UpdateEmployee(Employee employee)
        {
            using (var client = CreateClient())
            {
                // Json.NET serializes all public properties, including those inherited from
                // IdentityUser, so the whole user record travels in the body.
                var empStr = JsonConvert.SerializeObject(employee);
                client.PutAsync(_baseURI + "Employee", new StringContent(empStr, Encoding.UTF8, "application/json")).Wait();
            }
        }

        public Contract GetContractByID(int id)
        {
            using (var client = CreateClient())
            {
                var response = client.GetAsync(_baseURI + $"Contract/{id}").Result.Content.ReadAsStringAsync().Result;
                Contract model = JsonConvert.DeserializeObject<Contract>(response);
                return model;
            }
        }

        public void InsertContract(Contract contract)
        {
            using (var client = CreateClient())
            {
                var contractStr = JsonConvert.SerializeObject(contract);
                // Insert uses POST and UpdateContract uses PUT on the same Contract path. The
                // contract's identity travels only inside the JSON body.
                client.PostAsync(_baseURI + "Contract", new StringContent(contractStr, Encoding.UTF8, "application/json")).Wait();
            }
        }

        public void UpdateContract(Contract contract)
        {
            using (var client = CreateClient())
            {
                var contractStr = JsonConvert.SerializeObject(contract);
                client.PutAsync(_baseURI + "Contract", new StringContent(contractStr, Encoding.UTF8, "application/json")).Wait();
            }
        }

        public List<ContractTask> GetContractTasks(int contractID)
        {
            using (var client = CreateClient())
            {
                // The contract id is a path segment, e.g. ContractTask/7 for contract 7.
                var response = client.GetAsync(_baseURI + $"ContractTask/{contractID}").Result.Content.ReadAsStringAsync().Result;
                List<ContractTask> model = JsonConvert.DeserializeObject<List<ContractTask>>(response);
                return model;
            }
        }

        public ContractDetail GetContractDetail(int contractID)
        {
            using (var client = CreateClient())
            {
                var response = client.GetAsync(_baseURI + $"ContractDetail/{contractID}").Result.Content.ReadAsStringAsync().Result;
                ContractDetail model = JsonConvert.DeserializeObject<ContractDetail>(response);
                return model;
            }
        }

        #endregion

        #region Employee

        public List<TaskSpendTimeHistory> GetTaskTimeHistory(int contractID, string employeeID)
        {
            using (var client = CreateClient())
            {
                // Both filters share one path segment, e.g.
                // EmployeeTask/contractID=5&employeeID=abc, unlike GetEmployeeTasks, which puts
                // only the employee id after EmployeeTask/.
                var response = client.GetAsync(_baseURI + $"EmployeeTask/contractID={contractID}&employeeID={employeeID}").Result.Content.ReadAsStringAsync().Result;
                List<TaskSpendTimeHistory> model = JsonConvert.DeserializeObject<List<TaskSpendTimeHistory>>(response);
                return model;
            }
        }

        public void DeleteTimeFromTask(int employeeTaskID)
        {
            using (var client = CreateClient())
            {
                client.DeleteAsync(_baseURI + $"EmployeeTask/{employeeTaskID}").Wait();
            }
        }

        public void AddSpendTime(EmployeeTask task)
        {
            using (var client = CreateClient())
            {
                var taskStr = JsonConvert.SerializeObject(task);
                // POSTs to the same EmployeeTask path that InsertEmployeeTask PUTs to. Only the
                // HTTP verb tells the service which operation is meant.
                client.PostAsync(_baseURI + "EmployeeTask", new StringContent(taskStr, Encoding.UTF8, "application/json")).Wait();
            }
        }

        public List<EmployeeTask> GetEmployeeTasks(string employeeID)
        {
            using (var client = CreateClient())
            {
                var response = client.GetAsync(_baseURI + $"EmployeeTask/{employeeID}").Result.Content.ReadAsStringAsync().Result;
                List<EmployeeTask> model = JsonConvert.DeserializeObject<List<EmployeeTask>>(response);
                return model;
            }
        }

        public void InsertEmployeeTask(EmployeeTask task)
        {
            using (var client = CreateClient())
            {
                var taskStr = JsonConvert.SerializeObject(task);
                // Uses PUT, whereas AddSpendTime sends the same serialized EmployeeTask with POST.
                client.PutAsync(_baseURI + "EmployeeTask", new StringContent(taskStr, Encoding.UTF8, "application/json")).Wait();
            }
        }
        #endregion        

    }
}
