/*
 * Dapper data access for employees and their contract tasks, over the AspNetUsers table that
 * Identity owns plus the EmployeeTask, TaskSpendTimeHistory and Profession tables. Every method
 * opens its own connection. Time tracking is kept in two places: AddSpendTime logs each entry to
 * the history and adds it to the task's running total, GetTaskTimeHistory reads the log back
 * newest first, and DeleteTimeFromTask clears both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using VelreVan.Data;
using VelreVan.Models.Employee;
using VelreVan.Models.Task;

namespace VelreVan.Repository.EmployeeRepo
{
    public class EmployeeRepository : IEmployeeRepository
    {
        /// <summary>
        /// Shared select that flattens each user with its profession name. The trailing space lets
        /// callers append WHERE or ORDER BY, and the left join keeps users without a profession.
        /// </summary>
        private const string SelectEmployees = @"SELECT u.Id, u.Email, u.UserName, u.FirstName, u.LastName, u.IsAdmin, u.IsEnabled,
            u.ProfessionID, p.Name AS ProfessionName, u.Wage
            FROM AspNetUsers u LEFT JOIN Profession p ON p.ProfessionID = u.ProfessionID ";

        private readonly IDbConnectionFactory _connectionFactory;

        public EmployeeRepository(IDbConnectionFactory connectionFactory)
        {
            _connectionFactory = connectionFactory;
        }

        public Employee GetEmployeeByEmail(string email)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                // Null when no user has the email; the first match wins if several do.
                return connection.QueryFirstOrDefault<Employee>(SelectEmployees + "WHERE u.Email = @email", new { email });
            }
        }

        public string GetProfessionByEmployeeID(string ID)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                // The inner join gives null both for an unknown user and for a user whose
                // ProfessionID matches no profession.
                return connection.QueryFirstOrDefault<string>(
                    "SELECT p.Name FROM AspNetUsers u JOIN Profession p ON p.ProfessionID = u.ProfessionID WHERE u.Id = @ID", new { ID });
            }
        }

        public List<EmployeeTask> GetEmployeeTasks(string ID)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                // Each task carries its contract's name, and tasks whose contract is gone drop out
                // through the join.
                return connection.Query<EmployeeTask>(@"SELECT t.*, c.Name AS ContractName FROM EmployeeTask t
                    JOIN Contract c ON c.ContractID = t.ContractID WHERE t.EmployeeID = @ID", new { ID }).ToList();
            }
        }

        public void UpdateEmployee(Employee employee)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                // Writes only the employee columns, so Identity's own columns such as email and
                // password hash keep their values.
                connection.Execute(@"UPDATE AspNetUsers SET FirstName = @FirstName, LastName = @LastName, IsAdmin = @IsAdmin,
                    IsEnabled = @IsEnabled, ProfessionID = @ProfessionID, Wage = @Wage WHERE Id = @Id", employee);
            }
        }

        public void AddSpendTime(EmployeeTask task, string employeeID)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                // The log and the total change together. Each call inserts one history row per
                // matching task with the given time and percent, then adds SpendTime to the
                // running total and overwrites PercentState. For example, a task at 10 that gets
                // entries of 5 and then 3 ends at 18 with two history rows. If the employee has no
                // task on the contract, both statements affect no rows.
                connection.Execute(@"INSERT INTO TaskSpendTimeHistory (EmployeeTaskID, DateCreated, SpendTime, PercentState)
                    SELECT EmployeeTaskID, @now, @SpendTime, @PercentState FROM EmployeeTask WHERE ContractID = @ContractID AND EmployeeID = @employeeID;
                    UPDATE EmployeeTask SET SpendTime = SpendTime + @SpendTime, PercentState = @PercentState
                    WHERE ContractID = @ContractID AND EmployeeID = @employeeID",
                    new { task.SpendTime, task.PercentState, task.ContractID, employeeID, now = DateTime.Now });
            }
        }

        public List<TaskSpendTimeHistory> GetTaskTimeHistory(int contractID, string employeeID)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                // rowid breaks ties between entries with the same DateCreated, so the later insert
                // still sorts first.
                return connection.Query<TaskSpendTimeHistory>(@"SELECT h.* FROM TaskSpendTimeHistory h
                    JOIN EmployeeTask t ON t.EmployeeTaskID = h.EmployeeTaskID
                    WHERE t.ContractID = @contractID AND t.EmployeeID = @employeeID
                    ORDER BY h.DateCreated DESC, h.rowid DESC", new { contractID, employeeID }).ToList();
            }
        }

        public void DeleteTimeFromTask(int employeeTaskID)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                // Drops the task's log and zeroes its time and percent, so the history and the
                // total stay in step.
                connection.Execute(@"DELETE FROM TaskSpendTimeHistory WHERE EmployeeTaskID = @employeeTaskID;
                    UPDATE EmployeeTask SET SpendTime = 0, PercentState = 0 WHERE EmployeeTaskID = @employeeTaskID", new { employeeTaskID });
            }
        }

        public List<Profession> GetProfessions()
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                return connection.Query<Profession>("SELECT * FROM Profession ORDER BY ProfessionID").ToList();
            }
        }

        public List<Employee> GetAllEmployees()
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                return connection.Query<Employee>(SelectEmployees + "ORDER BY u.LastName, u.FirstName").ToList();
            }
        }

        public void ChangeUserState(string EmployeeID)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                // The flag is flipped in SQL rather than read and written back, so each call
                // toggles it whatever value the caller last saw.
                connection.Execute("UPDATE AspNetUsers SET IsEnabled = NOT IsEnabled WHERE Id = @EmployeeID", new { EmployeeID });
            }
        }

        public void InsertEmployeeTask(EmployeeTask task)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                connection.Execute(@"INSERT INTO EmployeeTask (ContractID, EmployeeID, EstimatedTime)
                    VALUES (@ContractID, @EmployeeID, @EstimatedTime)", task);
            }
        }

        public void DeleteEmployee(string employeeID)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                connection.Execute("DELETE FROM AspNetUsers WHERE Id = @employeeID", new { employeeID });
            }
        }
    }
}
