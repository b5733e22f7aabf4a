/*
 * A ticket pairs an integer ID with a time-of-day stamp in seconds. ElapsedSeconds measures the
 * gap between two stamps, allowing for midnight, and CompareTo orders tickets by stamp, then by
 * ID.
 */
using System;

namespace Remote {
	[System.SerializableAttribute()]	
	internal class Ticket : System.IComparable
	{
		public int ID = 0;
		public double TimeStamp = 0;

		public Ticket()
		{
		}

		public void Assign( int id, double timeStamp )
		{
			ID = id;
			TimeStamp = timeStamp;
		}

		public static double ElapsedSeconds(Ticket one, Ticket two )
		{
			double delta = 0;

			delta = two.TimeStamp - one.TimeStamp;
			
			// A negative gap is taken to cross midnight: one at 86000 and two at 400 give 400 +
			// 86400 - 86000 = 800.
			if(delta < 0)
			{
				delta = ((double)two.TimeStamp + 24.0*60.0*60.0 - (double)one.TimeStamp);
			}
			return delta;
		}

		public string Format()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(48);

			buf.Append("ID:");
			buf.Append(ID);
			buf.Append(" Time:");
			buf.Append(TimeStamp);
			buf.Append(" ");

			return buf.ToString();
		}

		public string Describe()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder(48);

			buf.Append(" ID:");
			buf.Append(ID);
			buf.Append(" Time:");
			buf.Append(TimeStamp);
			buf.Append(" ");

			return buf.ToString();
		}

		/// <summary>
		/// Returns 0 only when both fields match, 1 when other has the later stamp or, at equal
		/// stamps, the larger ID, and -1 otherwise.
		/// </summary>
		public int CompareTo(Object other)
		{
			double temp = 0.0;

			if( ((Ticket)other).ID==ID &&
			   ((Ticket)other).TimeStamp==TimeStamp )
			{
				return 0;
			}
			
			temp = ((Ticket)other).TimeStamp - TimeStamp;
			
			if(temp == 0)
				temp = ((Ticket)other).ID - ID;

			if(temp > 0.0)
				return 1;
			else
				return -1;
		}
	}
}
