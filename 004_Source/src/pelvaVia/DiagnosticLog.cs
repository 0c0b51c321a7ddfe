namespace pelvaVia
{
	using System;
	using Crestron.SimplSharp;

	/// <summary>
	/// The library's log: source, method and message on one line to the console; errors and warnings also to the error log.
	/// An overload with a leading flag prints only when the flag is set.
	/// </summary>
	internal static class DiagnosticLog
	{
		public static void Info(string source, string method, string format, params object[] args)
		{
			Write(0, source, method, format, args);
		}

		public static void Debug(bool enabled, string source, string method, string format, params object[] args)
		{
			if (enabled)
			{
				Write(0, source, method, format, args);
			}
		}

		public static void Warning(string source, string method, string format, params object[] args)
		{
			Write(1, source, method, format, args);
		}

		public static void Error(string source, string method, string format, params object[] args)
		{
			Write(2, source, method, format, args);
		}

		/// <summary>
		/// When the flag is off, nothing is written, including the error-log entry.
		/// </summary>
		public static void Error(bool enabled, string source, string method, string format, params object[] args)
		{
			if (enabled)
			{
				Write(2, source, method, format, args);
			}
		}

		private static void Write(int level, string source, string method, string format, object[] args)
		{
			// The format string is used as-is only when no args are given, so braces print
			// literally then. With args, stray braces make string.Format throw FormatException.
			string message = (args == null || args.Length == 0) ? format : string.Format(format, args);
			string line = string.Format("[{0}] {1}: {2}", source, method, message);
			CrestronConsole.PrintLine(line);
			// Level 0 goes to the console only. Level 1 also goes to ErrorLog.Warn, and level 2
			// also to ErrorLog.Error.
			if (level == 1)
			{
				ErrorLog.Warn(line);
			}
			else if (level == 2)
			{
				ErrorLog.Error(line);
			}
		}
	}
}
