/*
 * Wraps one non-null address string, and ToString returns that string, so a Contact prints as its
 * address.
 */
using System;


namespace SelvoRix
{
    public class Contact
    {
        public Contact()
            : this("")
        {
        }

        public Contact(string address)
        {
            // Null is rejected, but an empty string is accepted; the parameterless constructor
            // passes one.
            if (address == null)
                throw new ArgumentNullException("Address cannot be null");

            this.ContactAddress = address;
        }

        public string ContactAddress
        {
            get; private set;
        }

        public override string ToString()
        {
            return this.ContactAddress;
        }
    }
}
