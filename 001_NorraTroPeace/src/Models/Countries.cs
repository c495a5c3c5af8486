/*
 * Holds a country's id, name and an integer IsActive value as plain get/set properties with no
 * sqlite-net attributes, so the type declares no key.
 */
namespace NorraTro.Peace.Models
{
    public class Countries
    {
        private int countryId;
        private string countryName;
        private int isActive;

        public int CountryId
        {
            get => countryId;
            set => countryId = value;
        }

        public string CountryName
        {
            get => countryName;
            set => countryName = value;
        }

        public int IsActive
        {
            get => isActive;
            set => isActive = value;
        }
    }
}
