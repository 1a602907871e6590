/*
 * Contract with exactly the property names and types of BPApp's EF Contract, so JSON written from
 * one reads cleanly into the other.
 */
using System;

namespace VelreVan.Models.Contract
{
    public class Contract
    {
        public int ContractID { get; set; }
        public string Name { get; set; }
        public int Price { get; set; }
        public DateTime DeadlineDate { get; set; }
        public string Subject { get; set; }
        public int EstimatedTime { get; set; }
        public int SpendTime { get; set; }
    }
}
