/*
 * Flat employee record holding Id, UserName and Email directly rather than inheriting them, plus
 * ProfessionName. BPApp's Employee has no ProfessionName, and Json.NET ignores it by default when
 * reading.
 */
namespace VelreVan.Models.Employee
{
    public class Employee
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsEnabled { get; set; }
        public int ProfessionID { get; set; }
        public string ProfessionName { get; set; }
        public int Wage { get; set; }
    }
}
