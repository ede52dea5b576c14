using System;

namespace zalvoLix.Library
{
	namespace Traceing
	{
		/// <summary>
		/// Klasse mit individuellen EventArgs zu der Exception-Klasse...
		/// </summary>
		[Serializable]
		public class TraceEntryEventArgs : EventArgs
		{
			/// <summary>
			/// The args only hold the reference and do not copy the entry, so handlers see later
			/// changes to it.
			/// </summary>
			readonly private TraceEntry m_TraceEntry;

			public TraceEntryEventArgs(TraceEntry TraceEntry)
			{
				m_TraceEntry = TraceEntry;
			}

			public TraceEntry TraceEntry
			{
				get { return (m_TraceEntry); }
			}
		}
	}
}
