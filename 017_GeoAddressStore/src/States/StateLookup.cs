/*
 * Maps a US state name, or a two-letter abbreviation, to its lowercase abbreviation using a static
 * in-memory list. Initialize must run before getAbbreviationForState, because the list is null
 * until then; each call to Initialize rebuilds it from scratch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeoAddressStore.States
{
    /// <summary>
    /// Names are stored in upper case and abbreviations in lower case, and the lookup's case
    /// conversions depend on both.
    /// </summary>
    public class StateAbbreviationRecord
    {
        public string StateName { get; set; }
        public string StateAbbreviation { get; set; }

        public StateAbbreviationRecord(string stateName, string stateAbbreviation)
        {
            StateName = stateName;
            StateAbbreviation = stateAbbreviation;
        }
    }



    public static class StateLookup
    {
        /// <summary>
        /// Holds one record for each of the 50 states after Initialize. It is a public static
        /// field, so any change to it is seen by every caller.
        /// </summary>
        public static List<StateAbbreviationRecord> StateAbbreviations;

        /// <summary>
        /// Assigns a new list rather than appending, so calling it twice still leaves 50 records.
        /// </summary>
        public static void Initialize()
        {
            StateAbbreviations = new List<StateAbbreviationRecord>();
            StateAbbreviations.Add(new StateAbbreviationRecord("ALABAMA", "al"));
            StateAbbreviations.Add(new StateAbbreviationRecord("ALASKA", "ak"));
            StateAbbreviations.Add(new StateAbbreviationRecord("ARIZONA", "az"));
            StateAbbreviations.Add(new StateAbbreviationRecord("ARKANSAS", "ar"));
            StateAbbreviations.Add(new StateAbbreviationRecord("CALIFORNIA", "ca"));
            StateAbbreviations.Add(new StateAbbreviationRecord("COLORADO", "co"));
            StateAbbreviations.Add(new StateAbbreviationRecord("CONNECTICUT", "ct"));
            StateAbbreviations.Add(new StateAbbreviationRecord("DELAWARE", "de"));
            StateAbbreviations.Add(new StateAbbreviationRecord("FLORIDA", "fl"));
            StateAbbreviations.Add(new StateAbbreviationRecord("GEORGIA", "ga"));
            StateAbbreviations.Add(new StateAbbreviationRecord("HAWAII", "hi"));
            StateAbbreviations.Add(new StateAbbreviationRecord("IDAHO", "id"));
            StateAbbreviations.Add(new StateAbbreviationRecord("ILLINOIS", "il"));
            StateAbbreviations.Add(new StateAbbreviationRecord("INDIANA", "in"));
            StateAbbreviations.Add(new StateAbbreviationRecord("IOWA", "ia"));
            StateAbbreviations.Add(new StateAbbreviationRecord("KANSAS", "ks"));
            StateAbbreviations.Add(new StateAbbreviationRecord("KENTUCKY", "ky"));
            StateAbbreviations.Add(new StateAbbreviationRecord("LOUISIANA", "la"));
            StateAbbreviations.Add(new StateAbbreviationRecord("MAINE", "me"));
            StateAbbreviations.Add(new StateAbbreviationRecord("MARYLAND", "md"));
            StateAbbreviations.Add(new StateAbbreviationRecord("MASSACHUSETTS", "ma"));
            StateAbbreviations.Add(new StateAbbreviationRecord("MICHIGAN", "mi"));
            StateAbbreviations.Add(new StateAbbreviationRecord("MINNESOTA", "mn"));
            StateAbbreviations.Add(new StateAbbreviationRecord("MISSISSIPPI", "ms"));
            StateAbbreviations.Add(new StateAbbreviationRecord("MISSOURI", "mo"));
            StateAbbreviations.Add(new StateAbbreviationRecord("MONTANA", "mt"));
            StateAbbreviations.Add(new StateAbbreviationRecord("NEBRASKA", "ne"));
            StateAbbreviations.Add(new StateAbbreviationRecord("NEVADA", "nv"));
            StateAbbreviations.Add(new StateAbbreviationRecord("NEW HAMPSHIRE", "nh"));
            StateAbbreviations.Add(new StateAbbreviationRecord("NEW JERSEY", "nj"));
            StateAbbreviations.Add(new StateAbbreviationRecord("NEW MEXICO", "nm"));
            StateAbbreviations.Add(new StateAbbreviationRecord("NEW YORK", "ny"));
            StateAbbreviations.Add(new StateAbbreviationRecord("NORTH CAROLINA", "nc"));
            StateAbbreviations.Add(new StateAbbreviationRecord("NORTH DAKOTA", "nd"));
            StateAbbreviations.Add(new StateAbbreviationRecord("OHIO", "oh"));
            StateAbbreviations.Add(new StateAbbreviationRecord("OKLAHOMA", "ok"));
            StateAbbreviations.Add(new StateAbbreviationRecord("OREGON", "or"));
            StateAbbreviations.Add(new StateAbbreviationRecord("PENNSYLVANIA", "pa"));
            StateAbbreviations.Add(new StateAbbreviationRecord("RHODE ISLAND", "ri"));
            StateAbbreviations.Add(new StateAbbreviationRecord("SOUTH CAROLINA", "sc"));
            StateAbbreviations.Add(new StateAbbreviationRecord("SOUTH DAKOTA", "sd"));
            StateAbbreviations.Add(new StateAbbreviationRecord("TENNESSEE", "tn"));
            StateAbbreviations.Add(new StateAbbreviationRecord("TEXAS", "tx"));
            StateAbbreviations.Add(new StateAbbreviationRecord("UTAH", "ut"));
            StateAbbreviations.Add(new StateAbbreviationRecord("VERMONT", "vt"));
            StateAbbreviations.Add(new StateAbbreviationRecord("VIRGINIA", "va"));
            StateAbbreviations.Add(new StateAbbreviationRecord("WASHINGTON", "wa"));
            StateAbbreviations.Add(new StateAbbreviationRecord("WEST VIRGINIA", "wv"));
            StateAbbreviations.Add(new StateAbbreviationRecord("WISCONSIN", "wi"));
            StateAbbreviations.Add(new StateAbbreviationRecord("WYOMING", "wy"));


        }
        /// <summary>
        /// Tries an exact abbreviation first, comparing lowercased input, so TX and tx both give
        /// tx. Otherwise it collects names containing the uppercased input: a single hit wins, and
        /// with several hits an exact name match is required. For example, Tex gives tx, while
        /// Dakota matches two names with no exact one and gives an empty string. A null input
        /// throws.
        /// </summary>
        public static string getAbbreviationForState(string stateName)
        {
            var stateRecord = StateAbbreviations.Where(s => (s.StateAbbreviation == stateName.ToLower())).FirstOrDefault();
            if (stateRecord == null)
            {
                // Substring match on names. An empty input is contained in all 50 names, so it
                // falls through to the exact check and ends with an empty string.
                var abbrList = StateAbbreviations.Where(s => s.StateName.Contains(stateName.ToUpper())).ToList();
                if (abbrList.Count == 1)
                {
                    stateRecord = abbrList[0];
                }
                else
                {
                    // For example, Virginia is contained in both VIRGINIA and WEST VIRGINIA, and
                    // Kansas in ARKANSAS and KANSAS; only this exact comparison picks va or ks.
                    stateRecord = abbrList.Where(s => s.StateName == stateName.ToUpper()).FirstOrDefault();
                }
            }


            // No match gives an empty string rather than null, so callers must test for empty.
            if (stateRecord != null)
                return stateRecord.StateAbbreviation;
            else
                return "";
        }
    }
}
