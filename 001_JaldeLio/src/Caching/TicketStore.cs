/*
 * Keeps per-key lists of tickets in static tables shared by all instances: hashTicketQueue maps a
 * key to its ArrayList and hashNum maps it to the last issued ID. EnsureKey must run first, since
 * it binds the key and list that every other instance method uses. Issue numbers and stamps new
 * tickets, Touch refreshes or appends one, and RemoveExpired takes out tickets older than a given
 * age, working on ToArray snapshots.
 */
using System;
using System.Collections; 
using Remote;

namespace Caching
{
	internal sealed class TicketStore
	{
		#region Variable
		/// <summary>
		/// Both are set only by EnsureKey; instances given the same key share one list object.
		/// </summary>
		string idxKey;
		private System.Collections.ArrayList tcktList;
		static Hashtable hashTicketQueue;
		static Hashtable hashNum;

		#endregion

		#region Initialize
		public TicketStore()
		{
			if(hashTicketQueue == null)
			{
				hashTicketQueue = new Hashtable();
			}
			if(hashNum == null)
			{
				hashNum = new Hashtable();
			}
		}
		#endregion

		
		/// <summary>
		/// Creates the list and a zero counter for a new key, or reuses the existing list; returns
		/// true in both cases.
		/// </summary>
		public bool EnsureKey(string key)
		{
			idxKey = key;
			lock (typeof(TicketStore))
			{
				if(hashTicketQueue == null)
				{
					hashTicketQueue = new Hashtable();
				}
				if(hashNum == null)
				{
					hashNum = new Hashtable();
				}
				if(!hashTicketQueue.ContainsKey(idxKey))
				{
					tcktList = new ArrayList(16);
					hashTicketQueue.Add(idxKey, tcktList);
					hashNum.Add(idxKey, Convert.ToInt64(0));
				}
				else
				{
					tcktList = hashTicketQueue[idxKey] as ArrayList;
				}
			}
			return true;
		}

		public bool IsReady()
		{
			return true;
		}

		public Ticket Issue()
		{
			Ticket result = new Ticket();
			int num = 0;

			// Takes the type lock before the list lock, the same order Clear uses. With the
			// counter at 4, the new ticket gets ID 5 and the current time of day in seconds.
			lock(typeof(TicketStore))
			{
				num = Convert.ToInt32(hashNum[idxKey]);
				num++;
				hashNum[idxKey] = num;
				result.ID = num;
				result.TimeStamp = DateTime.Now.TimeOfDay.TotalSeconds;
				lock(tcktList.SyncRoot)
				{
					tcktList.Add(result);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the first index IndexOf finds, so an instance already in the list reports its
		/// earlier position.
		/// </summary>
		public int Add(Ticket id)
		{
			int rc = 0;

			lock(tcktList.SyncRoot)
			{
				tcktList.Add(id);
				rc = tcktList.IndexOf(id);
			}

			return rc;
		}

		/// <summary>
		/// Returns the ticket's former index, or -1 when it was not in the list.
		/// </summary>
		public int Remove(Ticket id)
		{
			int rc = 0;

			rc = -1;
			lock(tcktList.SyncRoot)
			{
				rc = tcktList.IndexOf(id);
				if(rc >= 0)
				{
					tcktList.Remove(id);
				}
			}
			return rc;
		}

		public int IndexOfTicket(Ticket currToken)
		{
			int rc = 0;
			object syncRoot = tcktList.SyncRoot;
			bool lockTaken = false;
			try 
			{
				System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
				rc = tcktList.IndexOf(currToken);
			}
			finally
			{
				if ( lockTaken )
				{
					System.Threading.Monitor.Exit( syncRoot );
				}
			}
			return rc;
		}
		
		public Ticket GetAt(int index)
		{
			Ticket temp = null;
            if (index >= 0)
            {
                lock (tcktList.SyncRoot)
                {
                    if (index < tcktList.Count)
                        temp = tcktList[index] as Ticket;
                }
            }
            return temp;
        }
		/// <summary>
		/// Replaces the entry and returns the old one; with a null ticket or an out-of-range index,
		/// nothing changes and null is returned.
		/// </summary>
		public Ticket SetAt(int index, Ticket tk)
		{
			Ticket temp = null;
            if (index >= 0 && tk!=null)
            {
                lock (tcktList.SyncRoot)
                {
                    if (index < tcktList.Count)
                    {
                        temp = tcktList[index] as Ticket;
                        tcktList[index] = tk;
                    }
                }
            }
            return temp;
        }

		public int GetCount()
		{
			int rc = 0;
			object syncRoot = tcktList.SyncRoot;
			bool lockTaken = false;
			try 
			{
				System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
				rc = tcktList.Count;
			}
			finally
			{
				if ( lockTaken )
				{
					System.Threading.Monitor.Exit( syncRoot );
				}
			}
			return rc;
		}

		public Ticket First()
		{
			Ticket temp = null;
			lock(tcktList.SyncRoot)
			{
				if(tcktList.Count > 0)
				{
					temp = (Ticket)tcktList[0];
				}
			}
			return temp;
		}

		/// <summary>
		/// Returns null rather than an empty array when there are no tickets, which is what
		/// Describe, Report and RemoveExpired check for.
		/// </summary>
		public Array ToArray()
		{
			Array temp = null;
			lock(tcktList.SyncRoot)
			{
				if(tcktList.Count > 0)
				{
					temp = Array.CreateInstance(typeof(Ticket), tcktList.Count);
					tcktList.CopyTo(temp);
				}
			}
			return temp;
		}

		public string Describe()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(64);
			Array temp = ToArray();
			int idxS = 0;
			int idxE = 0;
			int i = 0;

			if(temp == null)
			{
				buf.Append("TicketManager Empty");
				return buf.ToString();
			}

			idxS = temp.GetLowerBound(0);
			idxE = temp.GetUpperBound(0);
			if(idxS <= idxE && idxS >= 0)
			{
				for(i = idxS; i <= idxE; i++)
				{
					buf.Append('\t');
					buf.Append((temp.GetValue(i) as Ticket).Describe());
					buf.Append(System.Environment.NewLine);
				}
			}
			return buf.ToString();
		}

		public string Report()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(64);
			Array temp = ToArray();
			int idxS = 0;
			int idxE = 0;
			int i = 0;

			buf.Append("TicketManager HEAD");
			buf.Append(System.Environment.NewLine);

			if(temp == null)
			{
				buf.Append("TicketManager TAIL");
				return buf.ToString();
			}
			

			idxS = temp.GetLowerBound(0);
			idxE = temp.GetUpperBound(0);
			if(idxS <= idxE && idxS >= 0)
			{
				for(i = idxS; i <= idxE; i++)
				{
					buf.Append('\t');
					buf.Append((temp.GetValue(i) as Ticket).Format());
					buf.Append(System.Environment.NewLine);
				}
			}

			buf.Append("TicketManager TAIL");
			return buf.ToString();
		}

		/// <summary>
		/// IndexOf matches by Equals, which Ticket does not override, so only the same instance is
		/// refreshed; any other instance, even with the same ID, leads to a new Ticket with that ID
		/// and the current time being appended.
		/// </summary>
		public object Touch(Ticket id)
		{
			int index = 0;
			Ticket result = null;

			lock(tcktList.SyncRoot)
			{
				index = tcktList.IndexOf(id);

				if(index >= 0) //find a TicketID
				{
					((Ticket)tcktList[index]).TimeStamp = DateTime.Now.TimeOfDay.TotalSeconds;
					result = (Ticket)tcktList[index];
				}
				else
				{
					result = new Ticket();
					result.ID = id.ID;
					result.TimeStamp = DateTime.Now.TimeOfDay.TotalSeconds;
					tcktList.Add(result);
				}
			}
			return result;
		}


		/// <summary>
		/// Returns the tickets held before clearing (null if none) and resets the counter so the
		/// next Issue gives ID 1; ToArray re-enters the list lock, which Monitor allows.
		/// </summary>
		public Array Clear()
		{
			Array items = null;
			lock(typeof(TicketStore))
			{
				lock(tcktList.SyncRoot)
				{
					items = ToArray();
					tcktList.Clear();
				}
				hashNum[idxKey] = 0;
			}
			return items;
		}
		
		/// <summary>
		/// A non-positive age clears everything. Otherwise returns the snapshot with each ticket
		/// not removed replaced by one placeholder with ID 0, or null if nothing was removed; with
		/// elapsedSec 60 at 200 s, a ticket stamped 100 s is removed.
		/// </summary>
		public Array RemoveExpired(double elapsedSec)
		{
			Ticket now = new Ticket();
			Ticket one = new Ticket();
			Array temp = null;
			int i = 0;
			int idxS = 0;
			int idxE = 0;
			int nCalCount;

			nCalCount = 0;
			one.ID = 0;
			one.TimeStamp = 0;
			if(elapsedSec <= 0)
			{
				return Clear();
			}

			now.TimeStamp = DateTime.Now.TimeOfDay.TotalSeconds;
			temp = ToArray();

			if(temp == null)
			{
				return null;
			}

			idxS = temp.GetLowerBound(0);
			idxE = temp.GetUpperBound(0);
			if(idxS <= idxE && idxS >= 0)
			{
				for(i = idxS; i <= idxE; i++)
				{
					if(Ticket.ElapsedSeconds((temp.GetValue(i) as Ticket), now) > elapsedSec)
					{
						// The list may have changed since the snapshot, so a ticket already gone
						// is treated like a kept one.
						if(Remove((temp.GetValue(i) as Ticket)) >= 0)
						{
							nCalCount ++;
						}
						else
						{
							temp.SetValue(one, i);
						}
					}
					else
					{
						temp.SetValue(one, i);
					}
				}				
			}
			
			if(nCalCount > 0)
			{
				return temp;
			}

			return null;
		}
	}
}
