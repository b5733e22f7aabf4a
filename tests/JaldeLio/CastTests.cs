/*
 * Checks Cast's conversions of GISDK option arrays, which are object arrays of key–value pairs,
 * into Hashtable and dictionary form, plus a round trip through ToArray. It also checks that null,
 * DBNull and an int array each give null.
 */
using System;
using System.Collections;
using JaldeLio;
using Xunit;

namespace Tests.JaldeLio
{
    public class CastTests
    {
        [Fact]
        public void GisdkOptionArraysBecomeTablesAndDictionariesAndBack()
        {
            object[] gisdk = { new object[] { "region_file", "/maps/us.cdf" }, new object[] { "Auto Project", "true" } };

            Hashtable table = Cast.ToTable(gisdk);
            Assert.Equal("/maps/us.cdf", table["region_file"]);
            Assert.Equal("true", table["Auto Project"]);

            // ToArray and then ToTable again gives back both pairs with their values.
            Hashtable back = Cast.ToTable(Cast.ToArray(table));
            Assert.Equal(2, back.Count);
            Assert.Equal("/maps/us.cdf", back["region_file"]);

            Assert.Equal("true", Cast.ToDictionary(gisdk)["Auto Project"]);
        }

        [Fact]
        public void NullDbNullAndTypedArraysGiveNull()
        {
            Assert.Null(Cast.ToTable(DBNull.Value));
            Assert.Null(Cast.ToDictionary(null));
            // An array whose items are not object pairs gives null; no exception is expected.
            Assert.Null(Cast.ToDictionary(new[] { 1, 2 }));
            Assert.Null(Cast.ToArray(null));
        }
    }
}
