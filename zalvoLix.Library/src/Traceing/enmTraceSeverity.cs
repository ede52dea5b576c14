namespace zalvoLix.Library.Traceing
{
	/// <summary>
	/// Each member shares its numeric value with enmMessageSeverity so the two can be cast to each
	/// other. None is 6, one above Fatal, so no message severity can reach it; reordering either
	/// enum breaks the filters.
	/// </summary>
	public enum enmTraceSeverity
	{
		/// <summary>
		/// shows an information which is actually not useful to the
		/// customer. partners, however, can profit of this information.
		/// therefor, this informations are only stored to files.
		/// </summary>
		Verbose = enmMessageSeverity.Verbose,
		/// <summary>
		/// only shows information, warnings, errors and fatals.
		/// verbose is filtered out.
		/// </summary>
		InformationAndHigher = enmMessageSeverity.Information,
		/// <summary>
		/// only shows warnings, errors and fatals.
		/// informations and verbose is filtered out.
		/// </summary>
		WarningsAndHigher = enmMessageSeverity.Warning,
		/// <summary>
		/// only shows errors and fatals.
		/// informations, verbose and warning is filtered out.
		/// </summary>
		ErrorsAndHigher = enmMessageSeverity.Error,
		/// <summary>
		/// only shows just only fatals.
		/// informations, verbose, warning and errors are filtered out.
		/// </summary>
		FatalOnly = enmMessageSeverity.Fatal,
		/// <summary>
		/// shows nothing, not even fatal errors.
		/// use this only if not necessary to log anything.
		/// </summary>
		None = 6
	}
}
