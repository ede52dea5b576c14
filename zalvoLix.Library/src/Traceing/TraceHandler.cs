/*
 * Static trace hub. DateTimeTrace and HandleException build a TraceEntry stamped with the caller's
 * class and method, and ProcessTraceEntry passes it through five sinks in fixed order: an
 * in-memory ring list, a trace file, the registered Trace listeners, mail and a user message box.
 * Each sink compares the entry severity with its own threshold, held in static fields set by
 * Initialize or the properties. When an entry carries a FinalException, each sink flags it after
 * handling, so handling it again does not repeat that sink. Failures inside sinks go to
 * ShowTraceError instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Security.Principal;
using zalvoLix.Library.JetBrains;

namespace zalvoLix.Library.Traceing
{
	[Serializable]
	public static class TraceHandler
	{
		#region Declarations

		/// <summary>
		/// Raised after each entry is added to the list, with a null sender, on the thread that
		/// traced and outside the list lock.
		/// </summary>
		public static event EventHandler<TraceEntryEventArgs> TraceEntryAdded;

		/// <summary>
		/// Replaces "\n" in messages so continuation lines start three tabs in, under the message
		/// column of the file layout.
		/// </summary>
		private const string cLineFeedIndent = "\n\t\t\t";
		private const string cTab = "\t";
		private const string cLineFeed = "\n";
		private const string cCarriageReturn = "\r";
		private const string cMultiTab = "\t\t\t{0}";

		/// <summary>
		/// Guards the entry list; Initialize also holds it while it replaces the settings.
		/// </summary>
		private static readonly object s_LockList = new object();
		private static readonly List<TraceEntry> s_ListTraceEntry = new List<TraceEntry>();
		/// <summary>
		/// Until configured, only the list sink takes ordinary entries; every other threshold
		/// starts at None, which is 6 and so above Fatal.
		/// </summary>
		private static enmTraceSeverity s_TraceSeverityList = enmTraceSeverity.Verbose;
		private static enmTraceSeverity s_TraceSeverityFile = enmTraceSeverity.None;
		/// <summary>
		/// Serializes appends to the trace file across threads.
		/// </summary>
		private static readonly object s_LockFile = new object();
		/// <summary>
		/// Capacity of the ring list; the oldest entries are dropped once it is exceeded.
		/// </summary>
		private static int s_ListMaxTraceEntries = 100;

		/// <summary>
		/// File name template with {date}, {user}, {host} and {machine} tokens; empty means no
		/// trace file.
		/// </summary>
		private static string s_FileTraceFilenameTokenized = string.Empty;

		private static enmTraceSeverity s_TraceSeverityMail = enmTraceSeverity.None;
		private static string s_MailHost = string.Empty;
		private static int s_MailPort = 25;
		private static string s_MailAddressFrom = string.Empty;
		private static string s_MailAddressTo = string.Empty;
		private static bool s_MailAppendTraceFile = false;
		private static string s_MailSubject = string.Empty;
		private static string s_MailBody = string.Empty;
		/// <summary>
		/// True while a mail is being sent; entries arriving meanwhile are not mailed.
		/// </summary>
		private static bool s_MailTraceEventSending = false;

		private static enmTraceSeverity s_TraceSeverityUser = enmTraceSeverity.None;
		/// <summary>
		/// Once the user declines further trace error messages, or one has gone to the event log,
		/// this stays false until the next Initialize.
		/// </summary>
		private static bool s_ShowTraceErrors = true;
		#endregion


		#region Properties

		public static int MaxTraceMessages
		{
			get { return s_ListMaxTraceEntries; }
			set
			{
				// Accepts 1 to 10000; the list is trimmed from the front at once, so lowering from
				// 100 to 10 keeps the 10 newest entries.
				if (value < 1 || 10000 < value)
					throw new Exception(Unescape(Library.Properties.Resources.TraceHandler_MaxTraceMessages));

				s_ListMaxTraceEntries = value;

				lock (s_LockList)
				{
					while (s_ListTraceEntry.Count > s_ListMaxTraceEntries)
						s_ListTraceEntry.RemoveAt(0);
				}
			}
		}

		public static enmTraceSeverity TraceSeverityList
		{
			get { return s_TraceSeverityList; }
			set { s_TraceSeverityList = value; }
		}

		public static enmTraceSeverity TraceSeverityFile
		{
			get { return s_TraceSeverityFile; }
			set { s_TraceSeverityFile = value; }
		}

		public static enmTraceSeverity TraceSeverityMail
		{
			get { return s_TraceSeverityMail; }
			set { s_TraceSeverityMail = value; }
		}

		public static enmTraceSeverity TraceSeverityUser
		{
			get { return s_TraceSeverityUser; }
			set { s_TraceSeverityUser = value; }
		}

		public static string FileTraceFilenameTokenized
		{
			get { return s_FileTraceFilenameTokenized; }
			set { s_FileTraceFilenameTokenized = value; }
		}

		#endregion


		#region Methods

		/// <summary>
		/// Replaces every setting at once and appends a startup banner to the trace file. Unlike
		/// MaxTraceMessages, the list size is not range-checked here, and an oversized list is
		/// trimmed only on the next add.
		/// </summary>
		public static void Initialize(enmTraceSeverity traceSeverityList,
		                              int listMaxTraceEntries,
		                              enmTraceSeverity traceSeverityFile,
		                              string fileTraceFilenameTokenized,
		                              enmTraceSeverity traceSeverityMail,
		                              string mailHost,
		                              int mailPort,
		                              string mailAddressFrom, string mailAddressTo,
		                              bool mailAppendTraceFile,
		                              string mailSubject, string mailBody,
		                              enmTraceSeverity traceSeverityUser,
		                              string startupMessage)
		{
			lock (s_LockList)
			{
				try
				{
					#region Set Properties

					s_TraceSeverityList = traceSeverityList;
					s_ListMaxTraceEntries = listMaxTraceEntries;

					s_TraceSeverityFile = traceSeverityFile;
					s_FileTraceFilenameTokenized = fileTraceFilenameTokenized;

					s_TraceSeverityMail = traceSeverityMail;
					s_MailHost = mailHost;
					s_MailPort = mailPort;
					s_MailAddressFrom = mailAddressFrom;
					s_MailAddressTo = mailAddressTo;
					s_MailAppendTraceFile = mailAppendTraceFile;
					s_MailSubject = mailSubject;
					s_MailBody = mailBody;

					s_TraceSeverityUser = traceSeverityUser;
					// Re-enables trace error messages that the user may have switched off.
					s_ShowTraceErrors = true;

					#endregion


					#region Write Startup message to TraceFile

					// With an empty template no banner is written; a null startupMessage throws on
					// Replace and is reported through ShowTraceError.
					string filename = GetTraceFilename();
					if (!string.IsNullOrEmpty(filename))
						lock (s_LockFile)
						using (StreamWriter writer = new StreamWriter(filename, true))
						{
							writer.WriteLine();
							// A 180-character '=' rule separates runs in an appended file.
							writer.WriteLine(new string('=', 180));
							writer.WriteLine(Unescape(Library.Properties.Resources.TraceHandler_InitializeFormat),
							                 DateTime.Now,
							                 enmMessageSeverity.Always,
							                 "TraceHandler.Initialize",
							                 startupMessage.Replace("\n", cLineFeedIndent));
							writer.Close();
						}

					#endregion
				}
				catch (Exception ex) { ShowTraceError(ex, Unescape(Library.Properties.Resources.TraceHandler_InitializeException)); }
			}
		}

		/// <summary>
		/// The message is only unescaped, never formatted, so braces in it are kept as text; a call
		/// with one string argument binds here, not to the params overload.
		/// </summary>
		public static TraceEntry DateTimeTrace(enmMessageSeverity severity, string message)
		{
			// Must run directly inside this public method, because the helper skips exactly two
			// stack frames.
			string source = GetClassAndMethodNameOfCaller();
			TraceEntry traceEntry = new TraceEntry(DateTime.Now,
			                                       source,
			                                       severity,
			                                       Unescape(message));
			ProcessTraceEntry(traceEntry);
			return traceEntry;
		}

		public static TraceEntry DateTimeTrace(enmMessageSeverity severity, Exception ex)
		{
			string source = GetClassAndMethodNameOfCaller();
			TraceEntry traceEntry = new TraceEntry(DateTime.Now, source, severity, ex);
			ProcessTraceEntry(traceEntry);

			return traceEntry;
		}

		public static TraceEntry DateTimeTrace(enmMessageSeverity severity, string message, Exception ex)
		{
			string source = GetClassAndMethodNameOfCaller();
			TraceEntry traceEntry = new TraceEntry(DateTime.Now,
			                                       source,
			                                       severity,
			                                       Unescape(message),
			                                       ex);
			ProcessTraceEntry(traceEntry);

			return traceEntry;
		}

		public static TraceEntry DateTimeTrace(enmMessageSeverity severity, string format, params object[] args)
		{
			string source = GetClassAndMethodNameOfCaller();
			string message;
			try
			{
				// If the format is invalid or refers to a missing argument, the catch builds a
				// diagnostic message instead: the error text and source, the raw format, and each
				// argument with its index.
				message = string.Format(Unescape(format), args);
			}
			catch (Exception ex)
			{
				StringBuilder builder = new StringBuilder();
				builder.AppendFormat(Unescape(Library.Properties.Resources.TraceHandler_DateTimeTrace_FormatError1), ex.Message, ex.Source);
				builder.AppendFormat(Unescape(Library.Properties.Resources.TraceHandler_DateTimeTrace_FormatError2), format);
				int i = 0;
				foreach (object o in args)
					builder.AppendFormat(Unescape(Library.Properties.Resources.TraceHandler_DateTimeTrace_FormatError3), i++, o);
				message = builder.ToString();
			}

			TraceEntry traceEntry = new TraceEntry(DateTime.Now,
			                                       source,
			                                       severity,
			                                       message);
			ProcessTraceEntry(traceEntry);
			return traceEntry;
		}


		/// <summary>
		/// Wraps the exception in a FinalException, traces it and returns it for the caller to
		/// throw.
		/// </summary>
		public static FinalException HandleException(enmMessageSeverity severity, Exception ex)
		{
			string source = GetClassAndMethodNameOfCaller();
			FinalException finalException;
			// A null exception still yields a FinalException, carrying a fixed text.
			if (ex == null)
				finalException = new FinalException(severity, "'ex' is Null", source);
			else if (ex is FinalException)
				finalException = (FinalException)ex;
			else
				finalException = new FinalException(severity, Unescape(ex.Message), source, ex);

			// The wrapper's own Severity is used, so for an existing FinalException the severity
			// argument is ignored; its processed flags keep repeated handling up a call chain from
			// writing it again.
			TraceEntry traceEntry = new TraceEntry(DateTime.Now, source, finalException.Severity, finalException);
			ProcessTraceEntry(traceEntry);

			return finalException;
		}

		/// <summary>
		/// Same as the other overload, but the given text becomes the FinalException message in
		/// place of the inner exception's message.
		/// </summary>
		public static FinalException HandleException(enmMessageSeverity severity, string userFriendlyMessage, Exception ex)
		{
			string source = GetClassAndMethodNameOfCaller();
			FinalException finalException;
			if (ex == null)
				finalException = new FinalException(severity, Unescape(userFriendlyMessage), source);
			else if (ex is FinalException)
				finalException = (FinalException)ex;
			else
				finalException = new FinalException(severity, Unescape(userFriendlyMessage), source, ex);

			TraceEntry traceEntry = new TraceEntry(DateTime.Now, source, finalException.Severity, finalException);
			ProcessTraceEntry(traceEntry);

			return finalException;
		}


		/// <summary>
		/// Returns a snapshot copy taken under the lock, so callers may enumerate it while tracing
		/// goes on. None gives an empty list.
		/// </summary>
		public static List<TraceEntry> GetTraceEntryList(enmTraceSeverity traceSeverity)
		{
			List<TraceEntry> entryList = new List<TraceEntry>();
			if (traceSeverity != enmTraceSeverity.None)
			{
				// The enum values line up: InformationAndHigher equals Information and keeps
				// Information, Warning, Error and Fatal. Always (0) is below every threshold here
				// and is never returned.
				enmMessageSeverity mSeverity = (enmMessageSeverity)traceSeverity;
				lock (s_LockList)
				{
					foreach (TraceEntry entry in s_ListTraceEntry)
						if (!(entry.MessageSeverity < mSeverity))
							entryList.Add(entry);
				}
			}
			return entryList;
		}

		public static void ClearTraceEntryList()
		{
			lock (s_LockList) { s_ListTraceEntry.Clear(); }
		}


		/// <summary>
		/// The list sink runs first, so TraceEntryAdded handlers see the entry before the file,
		/// trace, mail and user sinks run.
		/// </summary>
		private static void ProcessTraceEntry(TraceEntry traceEntry)
		{
			ProcessTraceEntry_List(traceEntry);
			ProcessTraceEntry_File(traceEntry);
			ProcessTraceEntry_Trce(traceEntry);
			ProcessTraceEntry_Mail(traceEntry);
			ProcessTraceEntry_User(traceEntry);
		}


		private static void ProcessTraceEntry_List(TraceEntry traceEntry)
		{
			if (traceEntry.Exception is FinalException && ((FinalException)traceEntry.Exception).IsProcessed_List) return;
			// Always bypasses the threshold; otherwise the severity must be at least the list
			// threshold, e.g. Warning passes WarningsAndHigher.
			if (!((int)traceEntry.MessageSeverity >= (int)s_TraceSeverityList) && traceEntry.MessageSeverity != enmMessageSeverity.Always) return;

			lock (s_LockList)
			{
				s_ListTraceEntry.Add(traceEntry);
				// Removes from the front, so the list keeps the newest entries in arrival order.
				while (s_ListTraceEntry.Count > s_ListMaxTraceEntries)
					s_ListTraceEntry.RemoveAt(0);
			}

			if (traceEntry.Exception is FinalException) ((FinalException)traceEntry.Exception).IsProcessed_List = true;

			if (TraceEntryAdded != null)
			{
				TraceEntryAdded(null, new TraceEntryEventArgs(traceEntry));
			}
		}


		private static void ProcessTraceEntry_File(TraceEntry traceEntry)
		{
			if (traceEntry.Exception is FinalException && ((FinalException)traceEntry.Exception).IsProcessed_File) return;
			if (!((int)traceEntry.MessageSeverity >= (int)s_TraceSeverityFile) && traceEntry.MessageSeverity != enmMessageSeverity.Always) return;

			try
			{
				// The name is rebuilt for each entry, so a {date} token moves writing to a new
				// file when the day changes.
				string filename = GetTraceFilename();
				if (string.IsNullOrEmpty(filename)) return;

				lock (s_LockFile)
				using (StreamWriter writer = new StreamWriter(filename, true))
				{
					string message = traceEntry.Message.Replace("\n", cLineFeedIndent);
					writer.WriteLine(Unescape(Library.Properties.Resources.TraceHandler_ProcessTraceEntry_File_Format),
					                 traceEntry.TimeStamp,
					                 traceEntry.MessageSeverity,
					                 traceEntry.Source,
					                 message);

					// Inner exception text goes on its own line, indented three tabs.
					if (!string.IsNullOrEmpty(traceEntry.InnerMessage))
					{
						message = traceEntry.InnerMessage.Replace("\n", cLineFeedIndent);
						writer.WriteLine(cMultiTab, message);
					}
					writer.Close();
				}

				// Set only after a successful write, so an entry whose write failed is written
				// again if it is handled again.
				if (traceEntry.Exception is FinalException) ((FinalException)traceEntry.Exception).IsProcessed_File = true;
			}
			catch (Exception ex) { ShowTraceError(ex, Unescape(Library.Properties.Resources.TraceHandler_ProcessTraceEntry_File_Exception)); }
		}


		private static void ProcessTraceEntry_Trce(TraceEntry traceEntry)
		{
			if (traceEntry.Exception is FinalException && ((FinalException)traceEntry.Exception).IsProcessed_Trce) return;
			// Uses the file threshold; with its default of None only Always entries reach the
			// listeners.
			if (!((int)traceEntry.MessageSeverity >= (int)s_TraceSeverityFile) && traceEntry.MessageSeverity != enmMessageSeverity.Always) return;

			foreach (TraceListener listener in Trace.Listeners)
			{
				try
				{
					// Event-log listeners get a direct entry whose type follows severity: Error
					// and Fatal become Error, Warning stays Warning, all others become
					// Information.
					if (listener is EventLogTraceListener)
					{
						EventLogTraceListener elListener = (EventLogTraceListener)listener;
						EventLog eventLog = elListener.EventLog;
						string message = string.Format(Unescape(Library.Properties.Resources.TraceHandler_ProcessTraceEntry_Trce_Format1),
						                               traceEntry.Source, traceEntry.Message);
						switch (traceEntry.MessageSeverity)
						{
							case enmMessageSeverity.Error:
							case enmMessageSeverity.Fatal:
								eventLog.WriteEntry(message, EventLogEntryType.Error);
								break;
							case enmMessageSeverity.Warning:
								eventLog.WriteEntry(message, EventLogEntryType.Warning);
								break;
							default:
								eventLog.WriteEntry(message, EventLogEntryType.Information);
								break;
						}
					}
					else
					{
						string message = traceEntry.Message.Replace("\n", cLineFeedIndent);
						// Other listeners get one formatted line stamped with the current time,
						// not the entry's TimeStamp.
						listener.WriteLine(string.Format(Unescape(Library.Properties.Resources.TraceHandler_ProcessTraceEntry_Trce_Format2),
						                                 DateTime.Now,
						                                 traceEntry.MessageSeverity,
						                                 traceEntry.Source,
						                                 message));
					}
				}
				catch (Exception ex) { ShowTraceError(ex, Unescape(Library.Properties.Resources.TraceHandler_ProcessTraceEntry_Trce_Exception)); }
			}

			// Set even when some listeners failed.
			if (traceEntry.Exception is FinalException) ((FinalException)traceEntry.Exception).IsProcessed_Trce = true;
		}


		private static void ProcessTraceEntry_Mail(TraceEntry traceEntry)
		{
			if (traceEntry.Exception is FinalException && ((FinalException)traceEntry.Exception).IsProcessed_Mail) return;
			if (s_MailTraceEventSending) return;
			// There is no Always bypass here, so Always entries (0) are never mailed.
			if ((int)traceEntry.MessageSeverity < (int)s_TraceSeverityMail) return;
			// Mail is sent only when host, both addresses and a positive port are all set.
			if (string.IsNullOrEmpty(s_MailHost) || string.IsNullOrEmpty(s_MailAddressTo) ||
			    string.IsNullOrEmpty(s_MailAddressFrom) || s_MailPort <= 0) return;

			s_MailTraceEventSending = true;
			Attachment attachment = null;
			try
			{
				MailMessage mailMessage = new MailMessage();
				mailMessage.To.Add(new MailAddress(s_MailAddressTo));
				mailMessage.From = new MailAddress(s_MailAddressFrom);

				StringBuilder subject = new StringBuilder(s_MailSubject);
				StringBuilder body = new StringBuilder(s_MailBody);

				// Subject and body are templates: each "{Name}" naming a public TraceEntry
				// property is replaced by its value, or "-/-" for null. For example "{Source}"
				// becomes "MainForm.Load". Tokens matching no property are left as written.
				PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof (TraceEntry));
				foreach (PropertyDescriptor pd in pdc)
				{
					string token = string.Format("{{{0}}}", pd.Name);
					object value = pd.GetValue(traceEntry);
					if (value != null)
					{
						subject.Replace(token, value.ToString());
						body.Replace(token, value.ToString());
					}
					else
					{
						subject.Replace(token, "-/-");
						body.Replace(token, "-/-");
					}
				}

				FinalException finalException = traceEntry.Exception as FinalException;
				if (finalException != null)
				{
					// FinalException properties are filled in second, so a token that both types
					// define takes the TraceEntry value.
					pdc = TypeDescriptor.GetProperties(typeof(FinalException));
					foreach (PropertyDescriptor pd in pdc)
					{
						string token = string.Format("{{{0}}}", pd.Name);
						object value = pd.GetValue(finalException);
						if (value != null)
						{
							subject.Replace(token, value.ToString());
							body.Replace(token, value.ToString());
						}
						else
						{
							subject.Replace(token, "-/-");
							body.Replace(token, "-/-");
						}
					}
				}


				mailMessage.Subject = subject.ToString();
				mailMessage.Body = body.ToString();

				string filename = GetTraceFilename();

				// A failed attachment is reported, but the mail is still sent without it.
				if (!string.IsNullOrEmpty(filename) && s_MailAppendTraceFile)
				{
					try
					{
						attachment = new Attachment(filename);
						mailMessage.Attachments.Add(attachment);
					}
					catch (Exception ex0)
					{
						ShowTraceError(ex0, Unescape(Library.Properties.Resources.TraceHandler_ProcessTraceEntry_Mail_Error1));
					}
				}


				using (SmtpClient smtpClient = new SmtpClient())
				{
					smtpClient.Host = s_MailHost;
					smtpClient.Port = s_MailPort;
					smtpClient.Send(mailMessage);
				}


				if (traceEntry.Exception is FinalException) ((FinalException)traceEntry.Exception).IsProcessed_Mail = true;
			}
			catch (Exception ex1) { ShowTraceError(ex1, Unescape(Library.Properties.Resources.TraceHandler_ProcessTraceEntry_Mail_Error2)); }
			finally
			{
				// Clears the sending flag and disposes the attachment, releasing the trace file,
				// whether the send succeeded or not.
				s_MailTraceEventSending = false;
				if (attachment != null)
				{
					attachment.Dispose();
					attachment = null;
				}
			}
		}


		private static void ProcessTraceEntry_User(TraceEntry traceEntry)
		{
			if (traceEntry.Exception is FinalException && ((FinalException)traceEntry.Exception).IsProcessed_User) return;
			// Message boxes are shown only in an interactive session.
			if (!Environment.UserInteractive) return;
			if ((int)traceEntry.MessageSeverity < (int)s_TraceSeverityUser) return;

			try
			{
				string message;
				MessageBoxButtons buttons;
				// Entries without an exception get a plain OK box. Error or Fatal with an
				// exception get a Yes/No box, and Yes opens dlgErrorMessage with that exception.
				// Other severities with an exception get an OK box.
				if (traceEntry.Exception == null)
				{
					message = traceEntry.Message;
					buttons = MessageBoxButtons.OK;
				}
				else if (traceEntry.MessageSeverity == enmMessageSeverity.Error ||
				         traceEntry.MessageSeverity == enmMessageSeverity.Fatal)
				{
					message = string.Format(Unescape(Library.Properties.Resources.TraceHandler_ProcessTraceEntry_User_Format), traceEntry.Message);
					buttons = MessageBoxButtons.YesNo;
				}
				else
				{
					message = traceEntry.Message;
					buttons = MessageBoxButtons.OK;
				}


				DialogResult result = MessageBox.Show(message,
				                                      Application.ProductName,
				                                      buttons,
				                                      SeverityToIcon(traceEntry.MessageSeverity));

				if (result == DialogResult.Yes)
				{
					using (dlgErrorMessage dlg = new dlgErrorMessage(traceEntry.Exception))
					{
						dlg.ShowDialog();
						dlg.Close();
					}
				}
				// Set after the user has dismissed the dialogs.
				if (traceEntry.Exception is FinalException) ((FinalException)traceEntry.Exception).IsProcessed_User = true;
			}
			catch (Exception ex)
			{
				ShowTraceError(ex, Unescape(Library.Properties.Resources.TraceHandler_ProcessTraceEntry_User_Exception));
			}
		}



		/// <summary>
		/// Turns literal two-character escapes into control characters, e.g. backslash plus n
		/// becomes a line feed, so resource strings and messages can carry tabs and breaks.
		/// </summary>
		private static string Unescape(string escapedString)
		{
			StringBuilder finalString = new StringBuilder(escapedString);
			finalString.Replace(@"\t", cTab);
			finalString.Replace(@"\n", cLineFeed);
			finalString.Replace(@"\r", cCarriageReturn);

			return finalString.ToString();
		}

		/// <summary>
		/// Warning maps to Exclamation, Error and Fatal to Hand, and every other severity to
		/// Information.
		/// </summary>
		private static MessageBoxIcon SeverityToIcon(enmMessageSeverity severity)
		{
			switch (severity)
			{
				case enmMessageSeverity.Warning:
					return MessageBoxIcon.Exclamation;
				case enmMessageSeverity.Error:
					return MessageBoxIcon.Hand;
				case enmMessageSeverity.Fatal:
					return MessageBoxIcon.Hand;
				default:
					return MessageBoxIcon.Information;
			}
		}


		/// <summary>
		/// Expands the template into a full path and creates a missing directory, so the caller can
		/// append at once. An empty result means no file.
		/// </summary>
		private static string GetTraceFilename()
		{
			StringBuilder sbFilename = new StringBuilder(s_FileTraceFilenameTokenized);
			// The thread principal's name is used, falling back to the Windows account when it is
			// empty.
			string userName = Thread.CurrentPrincipal.Identity.Name;
			if (string.IsNullOrEmpty(userName))
			{
				WindowsIdentity wi = WindowsIdentity.GetCurrent();
				userName = wi != null ? wi.Name : string.Empty;
			}

			// {date} becomes eight digits, year month day; in {user}, '\' becomes '_', so
			// "DOMAIN\name" gives "DOMAIN_name". {host} and {machine} both give the machine name.
			sbFilename.Replace(@"{date}", String.Format("{0:yyyyMMdd}", DateTime.Now.Date));
			sbFilename.Replace(@"{user}", userName.Replace('\\', '_'));
			sbFilename.Replace(@"{host}", Environment.MachineName);
			sbFilename.Replace(@"{machine}", Environment.MachineName);

			string filename = sbFilename.ToString();
			if (string.IsNullOrEmpty(filename)) return string.Empty;

			string directory = Path.GetDirectoryName(filename);
			string file = Path.GetFileName(filename);

			// A bare file name is placed beside the executing assembly. A given directory that
			// does not exist is created.
			if (string.IsNullOrEmpty(directory))
			{
				directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			}
			else if (!Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}

			return Path.Combine(directory, file);
		}


		/// <summary>
		/// Returns "Class.Method" of the code that called the public trace method.
		/// </summary>
		private static string GetClassAndMethodNameOfCaller()
		{
			// Skipping two frames passes over this helper and the public method that called it, so
			// frame 0 is the caller.
			StackTrace stacktrace = new StackTrace(2);
			StackFrame sframe = stacktrace.GetFrame(0);
			MethodBase mBase = sframe.GetMethod();

			Type type = mBase.ReflectedType;
			string fullClassName = type.FullName;
			// Keeps only the text after the last '.', so "A.B.MainForm" gives "MainForm"; for a
			// nested type the part after '+' stays joined, as in "Outer+Inner".
			string[] typeNameParts = fullClassName.Split('.');
			string shortClassName = typeNameParts[typeNameParts.Length - 1];

			return string.Format("{0}.{1}", shortClassName, mBase.Name);
		}



		/// <summary>
		/// Reports a failure inside a sink without going back through the sinks, so a failing sink
		/// cannot recurse.
		/// </summary>
		private static void ShowTraceError(Exception ex, string header)
		{
			if (!s_ShowTraceErrors) return;

			string msg = string.Format(Unescape(Library.Properties.Resources.TraceHandler_ShowTraceError_Format), 
			                           header, ex.GetType(), ex.Message);
			if (Environment.UserInteractive)
			{
				msg += Unescape(Library.Properties.Resources.TraceHandler_ShowTraceError_Question);
				DialogResult result = MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
				// The Yes/No answer decides whether later trace errors are shown; No silences them
				// until Initialize.
				s_ShowTraceErrors = result == DialogResult.Yes;
			}
			else
			{
				// Without a user, only the first error is written to the event log under the
				// product name, and then reporting stops.
				EventLog.WriteEntry(Application.ProductName, msg, EventLogEntryType.Error);
				s_ShowTraceErrors = false;
			}
		}

		#endregion
	}
}
