/*
 * Reads and writes the Contract table with Dapper, opening a new connection from the factory on
 * every call. Models bind to SQL parameters by property name, so the Contract properties must
 * match the @ names. GetContractTasks pairs each task with its employee and profession, and
 * ContractDetailProvider builds its totals from that list.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using VelreVan.Data;
using VelreVan.Models.Contract;
using VelreVan.Models.Employee;

namespace VelreVan.Repository.Contract
{
    public class SqlContractRepository : IContractRepository
    {
        private readonly IDbConnectionFactory _connectionFactory;

        public SqlContractRepository(IDbConnectionFactory connectionFactory)
        {
            _connectionFactory = connectionFactory;
        }

        public List<Models.Contract.Contract> GetAllContracts()
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                return connection.Query<Models.Contract.Contract>("SELECT * FROM Contract ORDER BY ContractID").ToList();
            }
        }

        public Models.Contract.Contract GetContractByID(int contractID)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                // Gives null when no contract has the ID.
                return connection.QueryFirstOrDefault<Models.Contract.Contract>(
                    "SELECT * FROM Contract WHERE ContractID = @contractID", new { contractID });
            }
        }

        public void UpdateContract(Models.Contract.Contract contract)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                // ContractID from the body only selects the row; an ID with no row changes nothing
                // and raises no error.
                connection.Execute(@"UPDATE Contract SET Name = @Name, Price = @Price, DeadlineDate = @DeadlineDate,
                    Subject = @Subject, EstimatedTime = @EstimatedTime, SpendTime = @SpendTime WHERE ContractID = @ContractID", contract);
            }
        }

        public List<ContractTask> GetContractTasks(int contractID)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                // Dapper splits each row at the EmployeeTaskID column: the user and profession
                // columns before it fill Employee, and t.* from that point on fills EmployeeTask.
                // Any EmployeeTask column listed before EmployeeTaskID would therefore land in
                // Employee. The inner joins drop tasks whose user or contract is gone, while the
                // left join keeps employees with no profession and leaves ProfessionName null.
                return connection.Query<Employee, EmployeeTask, ContractTask>(
                    @"SELECT u.Id, u.Email, u.UserName, u.FirstName, u.LastName, u.IsAdmin, u.IsEnabled, u.ProfessionID,
                        p.Name AS ProfessionName, u.Wage, t.*, c.Name AS ContractName
                    FROM EmployeeTask t
                    JOIN AspNetUsers u ON u.Id = t.EmployeeID
                    JOIN Contract c ON c.ContractID = t.ContractID
                    LEFT JOIN Profession p ON p.ProfessionID = u.ProfessionID
                    WHERE t.ContractID = @contractID",
                    (employee, task) => new ContractTask { Employee = employee, Task = task },
                    new { contractID }, splitOn: "EmployeeTaskID").ToList();
            }
        }

        public int? InsertContract(Models.Contract.Contract contract)
        {
            using (var connection = _connectionFactory.GetConnection())
            {
                // last_insert_rowid is tracked per connection, which is why it runs in the same
                // command as the insert and returns this row's ID.
                return connection.ExecuteScalar<int?>(@"INSERT INTO Contract (Name, Price, DeadlineDate, Subject, EstimatedTime, SpendTime)
                    VALUES (@Name, @Price, @DeadlineDate, @Subject, @EstimatedTime, @SpendTime); SELECT last_insert_rowid();", contract);
            }
        }
    }
}
