/*
 * Row of the Profession table, which Dapper maps by column name.
 */
namespace VelreVan.Models.Employee
{
    public class Profession
    {
        public int ProfessionID { get; set; }
        public string Name { get; set; }
    }
}
