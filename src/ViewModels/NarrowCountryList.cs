/*
 * Holds a country identifier and name pair as plain settable strings.
 */
namespace BraroDex.ViewModels
{
    public class CountryList
    {
        public string CountryID { get; set; }
        public string CountryName { get; set; }

    }
}
