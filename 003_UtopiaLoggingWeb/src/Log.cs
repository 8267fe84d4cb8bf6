/*
 * Wraps log4net for web applications: Initialize loads the log4net configuration and stores the
 * request parameter names to leave out, and each level method formats its message and passes it to
 * LogMessage. LogMessage puts HTTP session and request details into log4net's per-thread
 * properties, resolves a logger named after the first calling class outside Log, writes the
 * message with line breaks flattened, then clears those properties. The exception overloads also
 * store the exception type, inner exception and stack trace before the message is written. The
 * request parameter filter reads ExcludeRequestParams, which only Initialize sets.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using log4net;
using log4net.Config;

namespace Utopia.Logging.Web
{
	public static class Log
	{
		/// <summary>
		/// Compared against upper-cased parameter keys, so entries must be upper case to match,
		/// e.g. "PASSWORD" excludes a "password" field.
		/// </summary>
		public static string[] ExcludeRequestParams;

		/// <summary>
		/// Declaration order matters because LogMessage tests eventLevel &gt; Warn, which makes
		/// Error and Fatal the verbose levels.
		/// </summary>
		public enum EventLevel
		{
			Debug = 0,
			Info,
			Warn,
			Error,
			Fatal
		}

		/// <summary>
		/// Prefix GetCallingClass uses to skip frames from this class, nested types such as
		/// "Log+EventLevel" included.
		/// </summary>
		private static readonly string ClassName = typeof (Log).FullName;

		public static void Initialize(params string[] excludeRequestParams)
		{
			ExcludeRequestParams = excludeRequestParams;
			XmlConfigurator.Configure();
		}

		public static void Initialize(string configurationFile, params string[] excludeRequestParams)
		{
			ExcludeRequestParams = excludeRequestParams;
			XmlConfigurator.Configure(new FileInfo(configurationFile));
		}

		public static void Debug(string message, params object[] args)
		{
			LogMessage(string.Format(message, args), EventLevel.Debug);
		}

		public static void Info(string message, params object[] args)
		{
			LogMessage(string.Format(message, args), EventLevel.Info);
		}

		public static void Warn(string message, params object[] args)
		{
			LogMessage(string.Format(message, args), EventLevel.Warn);
		}

		public static void Error(string message, params object[] args)
		{
			LogMessage(string.Format(message, args), EventLevel.Error);
		}

		public static void Error(Exception e)
		{
			LogException(e, EventLevel.Error);
		}

		public static void Error(string message, Exception e, params object[] args)
		{
			// The caller's formatted text becomes the message and e becomes the inner exception,
			// so e's full text is stored under innerException.
			LogException(new Exception(string.Format(message, args), e), EventLevel.Error);
		}

		public static void Fatal(Exception e)
		{
			LogException(e, EventLevel.Fatal);
		}

		private static void LogException(Exception e, EventLevel eventLevel)
		{
			// These properties live only until LogMessage clears them, so they attach to this one
			// event.
			ThreadContext.Properties["errorType"] = e.GetType().ToString();
			if (e.InnerException != null) ThreadContext.Properties["innerException"] = e.InnerException.ToString();
			ThreadContext.Properties["stackTrace"] = e.StackTrace;
			LogMessage(e.Message, eventLevel);
		}

		private static void LogMessage(string message, EventLevel eventLevel)
		{
			if (message == null) return;
			// Only Error and Fatal add page, client and request parameter details; Debug, Info and
			// Warn get just the session ID.
			AddExtendedParameters(eventLevel > EventLevel.Warn);
			switch (eventLevel)
			{
				case EventLevel.Debug:
					Logger().Debug(XmlSafe(message));
					break;
				case EventLevel.Info:
					Logger().Info(XmlSafe(message));
					break;
				case EventLevel.Warn:
					Logger().Warn(XmlSafe(message));
					break;
				case EventLevel.Error:
					Logger().Error(XmlSafe(message));
					break;
				case EventLevel.Fatal:
					Logger().Fatal(XmlSafe(message));
					break;
			}
			// Clears every thread property, so request details do not carry over to the next event
			// written on this thread.
			ThreadContext.Properties.Clear();
		}

		private static ILog Logger()
		{
			try
			{
				return LogManager.GetLogger(GetCallingClass());
			}
			catch (Exception e)
			{
				// If the caller lookup throws, the event goes to the logger for Log itself, and
				// the lookup error is logged first.
				var logger = LogManager.GetLogger(typeof (Log));
				logger.Error(XmlSafe(e.ToString()));
				return logger;
			}
			
		}

		private static string GetCallingClass()
		{
			//use stacktrace to find calling class name
			var st = new StackTrace();
			// Frame 0 is GetCallingClass itself; walking up skips Logger, LogMessage and the
			// public method, so a controller calling Log.Info yields that controller's full type
			// name.
			for (var i = 0; i < st.FrameCount; i++)
			{
				var className = GetClassName(st.GetFrame(i));
				if (!className.StartsWith(ClassName))
					return className;
			}
			return null;
		}

		private static string GetClassName(StackFrame frame)
		{
			return frame.GetMethod().DeclaringType.ToString();
		}

		private static void AddExtendedParameters(bool verbose)
		{
			//can't access the Current context if not in a web request
			if (HttpContext.Current == null || HttpContext.Current.Session == null) return;

			//these parameters are thread static, so it requires extra storage to maintain across multiple threads
			//however this would be trivial as all request parameters are available through the collection for multi-threaded reporting
			ThreadContext.Properties["sessionID"] = HttpContext.Current.Session.SessionID;
			if (!verbose) return;
			if (HttpContext.Current.Request.UrlReferrer != null) ThreadContext.Properties["fromPage"] = HttpContext.Current.Request.UrlReferrer.ToString();
			ThreadContext.Properties["toPage"] = HttpContext.Current.Request.Path;
			ThreadContext.Properties["clientIP"] = HttpContext.Current.Request.UserHostAddress;
			ThreadContext.Properties["userAgent"] = HttpContext.Current.Request.UserAgent;
			if (HttpContext.Current.Request.Params.Count == 0) return;
			var parameters = new StringBuilder();
			var requestParams = HttpContext.Current.Request.Params;
			for (var index = 0; index <= requestParams.Count - 1; index++)
			{
				var key = requestParams.GetKey(index);
				// A null key is recorded as "(null)".
				var param = key == null ? "(null)" : key.ToUpper();
				if (ExcludeRequestParams.Contains(param)) continue;
				parameters.Append(param + "=");
				var values = requestParams.GetValues(index);
				// Only the first value of each key is kept, so "a=1&a=2" gives "A=1;".
				parameters.Append((values == null ? "(null)" : values[0]) + ";");
			}
			ThreadContext.Properties["requestParams"] = parameters.ToString();
		}

		private static string XmlSafe(string message)
		{
			// Drops carriage returns and turns line feeds into spaces, so "a\r\nb" becomes "a b"
			// and each entry stays on one line.
			return message.Replace("\r", "").Replace("\n", " ");
		}
	}
}
