using System;
using System.Security;

namespace Alnodor.Scorm2CC.Exceptions
{
	/// <summary>
	/// SCORM 2 CC generic exception class
	/// </summary>
	public class Scorm2CCException : ApplicationException
	{
		public Scorm2CCException (string message)
			: base(message)
		{
		}

		/// <summary>
		/// Only the message is kept; the given exception is not stored as the inner exception, so
		/// its stack trace is lost.
		/// </summary>
		public Scorm2CCException (Exception e)
			: base(e.Message)
		{
		}
	}
}
