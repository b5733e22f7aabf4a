/*
 * Holds a postal address together with coordinates and a distance value. Text fields default to
 * empty strings and numbers to zero. Equals compares every field except DistanceFromLatLng, and
 * IsEmpty is built on Equals. The copy constructor and Clone copy field by field.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GPSHandler
{
    public class Address
    {

            public string Country { get; set; }

        public string County { get; set; }

        public string State { get; set; }

        public string StateAbbreviated { get; set; }

        public string City { get; set; }
        
        public string Street { get; set; }
        
        public string PostalCode { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
        public double DistanceFromLatLng { get; set; }

        /// <summary>
        /// Strings start empty rather than null, so an address built here compares equal to any
        /// other default address and reports IsEmpty as true.
        /// </summary>
        public Address()
        {
            Country = "";
            County = "";
            State = "";
            StateAbbreviated = "";
            City = "";
            Street = "";
            PostalCode = "";
            Latitude = 0.0;
            Longitude = 0.0;
            DistanceFromLatLng = 0.0;
        }

        /// <summary>
        /// Because Equals skips DistanceFromLatLng, an address whose only non-default value is that
        /// distance still counts as empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return this.Equals(new Address()); }
        }


        /// <summary>
        /// Copies all ten properties, DistanceFromLatLng included; a null argument throws a
        /// NullReferenceException on the first read.
        /// </summary>
        public Address(Address address)
        {
            Country = address.Country;
            County = address.County;
            State = address.State;
            StateAbbreviated = address.StateAbbreviated;
            City = address.City;
            Street = address.Street;
            PostalCode = address.PostalCode;
            Latitude = address.Latitude;
            Longitude = address.Longitude;
            DistanceFromLatLng = address.DistanceFromLatLng;
        }

        public Address Clone()
        {
            return new Address(this);
        }

        /// <summary>
        /// Returns false for null or a non-Address. Strings compare by value and coordinates by
        /// exact double equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            Address address = obj as Address;
            if (address != null)
            {
                return (Country == address.Country)
                    && (County == address.County)
                    && (State == address.State)
                    && (Street == address.Street)
                    && (StateAbbreviated == address.StateAbbreviated)
                    && (City == address.City)
                    && (PostalCode == address.PostalCode)
                    && (Latitude == address.Latitude)
                    && (Longitude == address.Longitude);
            }

            return false;
        }

        /// <summary>
        /// Empty or null parts are dropped before joining with single spaces: Street "1 Main St",
        /// City "Springfield", empty State and PostalCode "12345" give "1 Main St Springfield
        /// 12345".
        /// </summary>
        public override string ToString()
        {
            List<string> strings = new List<string>();
            strings.Add(Street);
            strings.Add(City);
            strings.Add(State);
            strings.Add(PostalCode);
            return string.Join<string>(" ", strings.Where<string>((s) => !string.IsNullOrEmpty(s)).ToArray<string>());
        }
    }
}
