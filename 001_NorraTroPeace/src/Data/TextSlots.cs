/*
 * Holds nine independent string values, each read and written only through its own Get and Set
 * method pair. A setter stores its argument as given, with no checks, and the matching getter
 * returns whatever was last stored.
 */
namespace Data
{
    class TextSlots
    {
        /// <summary>
        /// Every slot starts as null and stays null until its setter runs. No slot depends on
        /// another, so setting one never changes the rest.
        /// </summary>
        private string primary;
        private string secondary;
        private string tertiary;
        private string quaternary;
        private string quinary;
        private string senary;
        private string septenary;
        private string octonary;
        private string nonary;

        public string GetPrimary()
        {
            return this.primary;
        }

        /// <summary>
        /// Overwrites any earlier value without a check, so passing null or an empty string puts
        /// that value in the slot.
        /// </summary>
        public void SetPrimary(string m)
        {
            this.primary = m;
        }

        public string GetSecondary()
        {
            return this.secondary;
        }

        public void SetSecondary(string m)
        {
            this.secondary = m;
        }

        public string GetTertiary()
        {
            return this.tertiary;
        }

        public void SetTertiary(string m)
        {
            this.tertiary = m;
        }

        public string GetQuaternary()
        {
            return this.quaternary;
        }

        public void SetQuaternary(string m)
        {
            this.quaternary = m;
        }

        public string GetQuinary()
        {
            return this.quinary;
        }
        public void SetQuinary(string m)
        {
            this.quinary = m;
        }

        public string GetSenary()
        {
            return this.senary;
        }

        public void SetSenary(string m)
        {
            this.senary = m;
        }

        public string GetSeptenary()
        {
            return this.septenary;
        }

        public void SetSeptenary(string m)
        {
            this.septenary = m;
        }

        public string GetOctonary()
        {
            return this.octonary;
        }

        public void SetOctonary(string m)
        {
            this.octonary = m;
        }

        public string GetNonary()
        {
            return this.nonary;
        }

        public void SetNonary(string m)
        {
            this.nonary = m;
        }
    }
}
