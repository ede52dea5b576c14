namespace zalvoLix.Library.Traceing
{
	/// <summary>
	/// Values rise with severity, and the channels compare them as integers. Always is the lowest
	/// value and only passes a threshold when a channel checks for it explicitly.
	/// </summary>
	public enum enmMessageSeverity
	{
		/// <summary>
		/// shows always.
		/// </summary>
		Always,

		/// <summary>
		/// shows an information which is actually not useful to the
		/// customer. partners, however, can profit of this information.
		/// therefor, this informations are only stored to files.
		/// </summary>
		Verbose,

		/// <summary>
		/// shows an information which is also useful for a customer.
		/// </summary>
		Information,

		/// <summary>
		/// shows a warning. The customer might be confused.
		/// </summary>
		Warning,

		/// <summary>
		/// shows an error which stops the program.
		/// </summary>
		Error,

		/// <summary>
		/// shows an fatal error that mustn't occure and stops the
		/// program.
		/// </summary>
		Fatal
	}
}
