/*
 * Carries the rejected value, the limit it crossed and the full range to OutOfRange handlers.
 * Cancel starts false; a handler that sets it to true makes IntegerBox keep its previous value.
 */
using System;

namespace zalvoLix.Library.Controls
{
	/// <summary>
	/// Summary description for OutOfRangeEventArgs.
	/// </summary>
	public class OutOfRangeEventArgs : EventArgs
	{
		public enmTypeOutOfRange TypeOutOfRange {get;private set;}
		public int RequestedValue {get;private set;}
		public int RangeLow {get;private set;}
		public int RangeHigh {get;private set;}
		public bool Cancel {get;set;}
	
		public OutOfRangeEventArgs(enmTypeOutOfRange typeOutOfRange,int requestedValue,int rangeLow,int rangeHigh)
		{
			TypeOutOfRange=typeOutOfRange;
			RequestedValue=requestedValue;
			RangeLow=rangeLow;
			RangeHigh=rangeHigh;
			Cancel=false;
		}
	}
}
