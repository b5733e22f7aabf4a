/*
 * Keeps named cyclic counters in one static Hashtable shared by every instance. Configure binds an
 * instance to a key and maximum, Next advances the shared value and wraps it, Current reads it and
 * ResetCounter zeroes it, all under a lock on the type.
 */
using System;
using System.Collections;

namespace Caching {

	internal sealed class RoundRobinCounter
	{
		string idxKey;
		int intMax;
		static Hashtable table;

		public RoundRobinCounter()
		{
			if(table == null)
			{
				table = new Hashtable();
			}
		}

		public bool IsReady()
		{
			return true;
		}

		public bool Configure(string key, int max)
		{
			idxKey = key;
			intMax = max;
			// A maximum below 1 becomes 1, so Next then returns 1 on every call.
			if(intMax <= 1)
			{
				intMax = 1;
			}

			lock (typeof(RoundRobinCounter))
			{
				if(table == null)
				{
					table = new Hashtable();
				}
				if(!table.ContainsKey(idxKey))
				{
					table.Add(idxKey, Convert.ToInt64(0));
				}
			}
			return true;
		}

		public int Next()
		{
			int val = 0;
			if(idxKey == null)
			{
				idxKey = "1";
			}
			if(intMax <= 0)
			{
				intMax = 10;
			}
			lock (typeof(RoundRobinCounter))
			{				
				val = Convert.ToInt32(table[idxKey]);
				val++;
				// With max 3 the stored value runs 0 after Configure, then 1, 2, 3, and then wraps
				// to 1.
				if(val > intMax)
				{
					val = 1;
				}
				table[idxKey] = val;
			} 
			return val;
		}

		public int Current()
		{
			int val = 0;
			if(idxKey == null)
			{
				idxKey = "1";
			}
			if(intMax <= 0)
			{
				intMax = 10;
			}
			lock (typeof(RoundRobinCounter))
			{
				val = Convert.ToInt32(table[idxKey]);
			}
			return val;
		}


		/// <summary>
		/// Returns the value Next would have produced, then stores 0 so that the following Next
		/// yields 1.
		/// </summary>
		public int ResetCounter()
		{
			int val = 0;
			if(idxKey == null)
			{
				idxKey = "1";
			}
			if(intMax <= 0)
			{
				intMax = 10;
			}
			lock (typeof(RoundRobinCounter))
			{
				val = Convert.ToInt32(table[idxKey]);
				val++;
				if(val > intMax)
				{
					val = 1;
				}
				table[idxKey] = 0;
			} 
			return val;
		}
	}
}
