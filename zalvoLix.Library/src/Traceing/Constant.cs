namespace zalvoLix.Library.Traceing
{
	/// <summary>
	/// SQL Server error class limits used to sort SqlException severity. Classes 11 to 16 are user
	/// errors, and 19 and above are treated as fatal.
	/// </summary>
	public static class Constant
	{
		/// <summary>
		/// A SQL error of class 011 to –016 exists and indicates that the SQL function or device has been used by an ordinary user. 
		/// The database administrator (DBA), or the object owner, must correct these errors.
		/// </summary>
		public const int SqlErrorClass_User = 11;

		/// <summary>
		/// What might or might not be considered a hardware error is indicated by a SQL error of class 019 or above. 
		/// These errors indicate that something might be wrong with the system hardware or an application, 
		/// and Microsoft SQL Server has sent information about the error to the Microsoft Windows event log.
		/// Errors of these classes are usually not serious enough to stop the instance of the SQL Server database 
		/// engine and interfere with the operation of other users.
		/// </summary>
		public const int SqlErrorClass_Fatal = 19;
	}
}
