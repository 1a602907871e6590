/*
 * An entity that pairs a profession's numeric key with its name.
 */
namespace BPApp.Models.EF
{
    public class Profession
    {
        public int ProfessionID { get; set; }
        public string Name { get; set; }
    }
}
