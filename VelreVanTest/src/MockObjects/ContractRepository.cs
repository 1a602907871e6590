/*
 * Supplies fixed in-memory contract data to tests in place of a real store. Each read builds fresh
 * objects on every call: GetContractByID puts the requested ID on an otherwise constant contract,
 * and GetContractTasks returns two identical tasks made from the dummy employee and task helpers.
 * GetAllContracts, InsertContract and UpdateContract throw NotImplementedException, so tests must
 * not reach them.
 */
using VelreVan.Models.Contract;
using VelreVan.Models.Employee;
using VelreVan.Repository.Contract;
using System;
using System.Collections.Generic;

namespace VelreVanTest.MockObjects
{
    class ContractRepository : IContractRepository
    {
        public List<Contract> GetAllContracts()
        {
            throw new NotImplementedException();
        }

        public Contract GetContractByID(int contractID)
        {
            // DeadlineDate takes the current time, so it differs between calls and cannot be
            // compared against a fixed value.
            return new Contract()
            {
                ContractID = contractID,
                DeadlineDate = DateTime.Now,
                EstimatedTime = 800,
                Name = "Dummy name",
                Price = 500,
                SpendTime = 400,
                Subject = "Dummy Subject"
            };
        }

        /// <summary>
        /// The contractID argument is ignored; each task pairs wage 100 with 50 spent hours, so
        /// each adds 100 × 50 = 5000 to a cost sum, 10000 for both.
        /// </summary>
        public List<ContractTask> GetContractTasks(int contractID)
        {
            var contractTask1 = new ContractTask()
            {
                Employee = this.GetDummyEmployee(),
                Task = this.GetDummyEmployeeTask()
            };

            var contractTask2 = new ContractTask()
            {
                Employee = this.GetDummyEmployee(),
                Task = this.GetDummyEmployeeTask()
            };

            return new List<ContractTask>()
            {
                contractTask1,
                contractTask2
            };
        }

        private Employee GetDummyEmployee()
        {
            return new Employee()
            {
                Id = "1",
                FirstName = "Dummy",
                LastName = "Test",
                Wage = 100
            };
        }

        private EmployeeTask GetDummyEmployeeTask()
        {
            return new EmployeeTask()
            {
                ContractID = 1,
                PercentState = 20,
                SpendTime = 50
            };
        }

        public int? InsertContract(Contract contract)
        {
            throw new NotImplementedException();
        }

        public void UpdateContract(Contract contract)
        {
            throw new NotImplementedException();
        }
    }
}
