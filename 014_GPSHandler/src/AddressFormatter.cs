using GPSHandler;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GPSHandler
{
public static class AddressFormatter
{
    /// <summary>
    /// Accepts a street address and returns a nice two-line string: the street on the first line,
    /// then the city, state and postal code on the second line.
    /// </summary>
    /// <param name="address">Formats an object with a street, city, state, and zip code.</param>
    /// <returns>A address string can be printed nicely on the client.</returns>
    public static string Format(Address address)
    {
        List<string> top = new List<string>();
        top.Add(address.Street);
        top = new List<string>(top.Where<string>((s) => !string.IsNullOrEmpty(s)));
        string topAdd = string.Join(" ", top.ToArray());

        top.Clear();
        top.Add(address.City);
        top.Add(address.State);
        top = new List<string>(top.Where<string>((s) => !string.IsNullOrEmpty(s)));

        string bottomAdd = string.Join(", ", top.ToArray());
        if (!string.IsNullOrEmpty(address.PostalCode))
        {
            bottomAdd += " " + address.PostalCode;
        }
        return string.Join(Environment.NewLine, new string[] { topAdd, bottomAdd });
    }

}
}
