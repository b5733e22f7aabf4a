// Stand-in for Maptitude's GISDK host, the mapping program (not on this machine): no Maptitude is
// installed, so opening its map fails as it does where the program is missing.
using System;

namespace JaldeLio
{
    public class MaptitudeGisdk
    {
        /// <summary>
        /// Opens a connection to a running Maptitude. None is here, so it always throws.
        /// </summary>
        public Connection Open_Map()
        {
            throw new InvalidOperationException("Maptitude is not installed.");
        }
    }

    public partial class Connection
    {
        /// <summary>
        /// The GISDK of the connected Maptitude; no connection is ever made here.
        /// </summary>
        public object Gisdk { get; }

        public void Close()
        {
        }
    }
}
