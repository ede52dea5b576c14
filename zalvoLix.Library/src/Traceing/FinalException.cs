using System;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Data;
using System.Windows.Forms;
using zalvoLix.Library.Properties;
using zalvoLix.Library.Extension;
using System.Runtime.Serialization;
using System.Data.SqlClient;

namespace zalvoLix.Library
{
	namespace Traceing
	{
		/// <summary>
		/// Exception oberklasse, die es ermöglicht die Exception mit der Datenbankmechanismen zu loggen.
		/// </summary>
		[Serializable]
		public class FinalException : Exception, ISerializable
		{
			private const string c_DateTime = "DTM";
			private const string c_UserFriendlyMessage = "UFM";
			private const string c_ClassAndMethodName = "CMN";
			private const string c_Severity = "SEV";
			private const string c_IsProcess_List = "IPL";
			private const string c_IsProcess_File = "IPF";
			private const string c_IsProcess_Mail = "IPM";
			private const string c_IsProcess_Trce = "IPT";
			private const string c_IsProcess_User = "IPU";

			private DateTime m_DateTime;
			private string m_UserFriendlyMessage;
			private string m_ClassAndMethodName;
			private enmMessageSeverity m_Severity;
			private bool m_IsProcessed_List;
			private bool m_IsProcessed_File;
			private bool m_IsProcessed_Mail;
			private bool m_IsProcessed_Trce;
			private bool m_IsProcessed_User;


			/// <summary>
			/// The base message is empty because Message is overridden to return the user-friendly
			/// text.
			/// </summary>
			public FinalException(enmMessageSeverity Severity, string UserFriendlyMessage)
				: base(string.Empty)
			{
				// This call must happen directly in a public constructor.
				// GetClassAndMethodNameOfCaller skips a fixed two frames, which is this
				// constructor and the helper itself.
				string classAndMethodName = GetClassAndMethodNameOfCaller();
				_Initialize(classAndMethodName, Severity, UserFriendlyMessage, null);
			}

			public FinalException(enmMessageSeverity Severity, string UserFriendlyMessage, Exception InnerException)
				: base(string.Empty, InnerException)
			{
				string classAndMethodName = GetClassAndMethodNameOfCaller();
				_Initialize(classAndMethodName, Severity, UserFriendlyMessage, InnerException);
			}

			/// <summary>
			/// The internal overloads take the caller name from outside, because the frame count
			/// would be wrong if another method called the constructors.
			/// </summary>
			internal FinalException(enmMessageSeverity Severity, string UserFriendlyMessage, string ClassAndMethodName)
				: base(string.Empty)
			{
				_Initialize(ClassAndMethodName, Severity, UserFriendlyMessage, null);
			}

			internal FinalException(enmMessageSeverity Severity, string UserFriendlyMessage, string ClassAndMethodName, Exception InnerException)
				: base(string.Empty, InnerException)
			{
				_Initialize(ClassAndMethodName, Severity, UserFriendlyMessage, InnerException);
			}

			//Deserialisierungskonstruktor
			protected FinalException( SerializationInfo info, StreamingContext context )
				: base( info, context )
			{
				// Keys must match GetObjectData exactly. A missing key makes deserialization throw
				// SerializationException.
				this.m_DateTime = info.GetDateTime( c_DateTime );
				this.m_ClassAndMethodName = info.GetString( c_ClassAndMethodName );
				this.m_UserFriendlyMessage = info.GetString( c_UserFriendlyMessage );
				// Severity is stored as int, so renumbering enmMessageSeverity changes the meaning
				// of data already serialized.
				this.m_Severity = (enmMessageSeverity) info.GetInt32( c_Severity );
				this.m_IsProcessed_List = info.GetBoolean( c_IsProcess_List );
				this.m_IsProcessed_File = info.GetBoolean( c_IsProcess_File );
				this.m_IsProcessed_Mail = info.GetBoolean( c_IsProcess_Mail );
				this.m_IsProcessed_Trce = info.GetBoolean( c_IsProcess_Trce );
				this.m_IsProcessed_User = info.GetBoolean( c_IsProcess_User );
			}

			//GetObjectData-Memberfunktion ist Teil der ISerializable-Schnittstelle
			public override void GetObjectData( SerializationInfo info, StreamingContext context )
			{
				// The base call must come first so that the Exception fields, including the inner
				// exception, are written with the same info.
				base.GetObjectData( info, context ); //Mit Werten der Basisklasse auffüllen

				//eigene Werte im Info-Behälter ablegen
				info.AddValue( c_DateTime, this.m_DateTime );
				info.AddValue( c_ClassAndMethodName, this.m_ClassAndMethodName );
				info.AddValue( c_UserFriendlyMessage, this.m_UserFriendlyMessage );
				info.AddValue( c_Severity, (int) this.m_Severity );
				info.AddValue( c_IsProcess_List, this.m_IsProcessed_List );
				info.AddValue( c_IsProcess_File, this.m_IsProcessed_File );
				info.AddValue( c_IsProcess_Mail, this.m_IsProcessed_Mail );
				info.AddValue( c_IsProcess_Trce, this.m_IsProcessed_Trce );
				info.AddValue( c_IsProcess_User, this.m_IsProcessed_User );
			}

			#region Properties

			/// <summary>
			/// Gibt den Namen der Klasse und der Methode in der der Fehler aufgetreten ist zurück.
			/// Notation: "ClassName.MethodName"
			/// </summary>
			public string ClassAndMethodName
			{
				get { return this.m_ClassAndMethodName; }
			}

			/// <summary>
			/// Gibt den Zeitpunkt der Generation dieser Exception zurück.
			/// </summary>
			public DateTime DateTime
			{
				get { return this.m_DateTime; }
			}

			/// <summary>
			/// Gibt die benutzerfreundliche Fehlermeldung zurück.
			/// </summary>
			public override string Message
			{
				get { return this.m_UserFriendlyMessage; }
			}

			/// <summary>
			/// Gibt die innere Ausnahme zurück.
			/// </summary>
			public Exception InnerException
			{
				get { return base.InnerException; }
			}

			/// <summary>
			/// Gibt die Schwere des Fehlers zurück bzw. setzt diese (intern).
			/// </summary>
			public enmMessageSeverity Severity
			{
				get { return this.m_Severity; }
				internal set { this.m_Severity = value; }
			}

			/// <summary>
			/// Besagt ob die Exception bereits ausgewertet wurde (in eine ListView eingetragen) und wird bei Bedarf benutzt bzw. gesetzt werden.
			/// </summary>
			public bool IsProcessed_List
			{
				get { return this.m_IsProcessed_List; }
				set { this.m_IsProcessed_List = value; }
			}

			/// <summary>
			/// Besagt ob die Exception bereits ausgewertet wurde (in eine Text-Datei geloggt) und wird bei Bedarf benutzt bzw. gesetzt werden.
			/// </summary>
			public bool IsProcessed_File
			{
				get { return this.m_IsProcessed_File; }
				set { this.m_IsProcessed_File = value; }
			}

			/// <summary>
			/// Besagt ob die Exception bereits ausgewertet wurde (als Email verschickt) und wird bei Bedarf benutzt bzw. gesetzt werden.
			/// </summary>
			public bool IsProcessed_Mail
			{
				get { return this.m_IsProcessed_Mail; }
				set { this.m_IsProcessed_Mail = value; }
			}

			/// <summary>
			/// Besagt ob die Exception bereits ausgewertet wurde (in datenbank geloggt) und wird bei Bedarf benutzt bzw. gesetzt werden.
			/// </summary>
			public bool IsProcessed_Trce
			{
				get { return this.m_IsProcessed_Trce; }
				set { this.m_IsProcessed_Trce = value; }
			}

			/// <summary>
			/// Besagt ob die Exception bereits ausgewertet wurde (als PopupAusgabe) und wird bei Bedarf benutzt bzw. gesetzt werden.
			/// </summary>
			public bool IsProcessed_User
			{
				get { return this.m_IsProcessed_User; }
				set { this.m_IsProcessed_User = value; }
			}
			#endregion

			#region Komfortfunktionen
			private void _Initialize(string classAndMethodName, enmMessageSeverity severity, string userFriendlyMessage, Exception innerException)
			{
				// For SqlException the passed severity is ignored and is derived from
				// SqlException.Class instead.
				if (innerException is SqlException)
				{
					SqlException SQLAusnahme = innerException as SqlException;

					this.m_DateTime = DateTime.Now;
					// A literal backslash-n typed in the message becomes a real line break. A null
					// userFriendlyMessage throws NullReferenceException here.
					this.m_UserFriendlyMessage = userFriendlyMessage.Replace("\\n", "\n");
					this.m_ClassAndMethodName = classAndMethodName;
					this.m_IsProcessed_List = false;
					this.m_IsProcessed_File = false;
					this.m_IsProcessed_Mail = false;
					this.m_IsProcessed_Trce = false;
					this.m_IsProcessed_User = false;
					// A Class of 11 or less gives Warning, 12 to 18 gives Error, and 19 or higher
					// gives Fatal.
					if (SQLAusnahme.Class <= Constant.SqlErrorClass_User)
					{
						this.m_Severity = enmMessageSeverity.Warning;
					}
					else
						if (SQLAusnahme.Class > Constant.SqlErrorClass_User && SQLAusnahme.Class < Constant.SqlErrorClass_Fatal)
						{
							this.m_Severity = enmMessageSeverity.Error;
						}
						else
						{
							this.m_Severity = enmMessageSeverity.Fatal;
						}
				}
				else
					if (innerException is FinalException)
					{
						// Wrapping a FinalException copies its time, message, caller, severity and
						// flags, so an outer wrap keeps the original details and ignores the new
						// severity and message. This keeps the processing flags from being reset,
						// so a sink already handled stays marked.
						FinalException ffe = (FinalException) innerException;

						this.m_DateTime = ffe.m_DateTime;
						this.m_UserFriendlyMessage = ffe.m_UserFriendlyMessage;
						this.m_ClassAndMethodName = ffe.m_ClassAndMethodName;
						this.m_Severity = ffe.m_Severity;
						this.m_IsProcessed_List = ffe.m_IsProcessed_List;
						this.m_IsProcessed_File = ffe.m_IsProcessed_File;
						this.m_IsProcessed_Mail = ffe.m_IsProcessed_Mail;
						this.m_IsProcessed_Trce = ffe.m_IsProcessed_Trce;
						this.m_IsProcessed_User = ffe.m_IsProcessed_User;
					}
					else
					{
						this.m_DateTime = System.DateTime.Now;
						this.m_UserFriendlyMessage = userFriendlyMessage.Replace("\\n", "\n");
						this.m_ClassAndMethodName = classAndMethodName;
						this.m_Severity = severity;
						this.m_IsProcessed_List = false;
						this.m_IsProcessed_File = false;
						this.m_IsProcessed_Mail = false;
						this.m_IsProcessed_Trce = false;
						this.m_IsProcessed_User = false;
					}
			}
			#endregion

			#region StatischeHilfsfunktionen
			internal static string GetClassAndMethodNameOfCaller()
			{
				// Two frames are skipped, this method and the constructor, so frame 0 is the code
				// that created the exception. Inlining can shift the frames.
				StackTrace tr = new StackTrace( 2 );
				StackFrame sfCaller = tr.GetFrame( 0 );
				MethodBase mbCaller = sfCaller.GetMethod();
				// ReflectedType is null for dynamic or global methods, and then FullName throws.
				Type tCaller = mbCaller.ReflectedType;

				// Only the last dotted segment of the type name is kept, so namespaces are dropped
				// and nested types still show "Outer+Inner".
				string[] typeNameParts = tCaller.FullName.Split( '.' );
				string shortClassName = typeNameParts[typeNameParts.Length - 1];

				return string.Format( "{0}.{1}", shortClassName, mbCaller.Name );
			}
			#endregion
		}
	}
}
