using System;

namespace SMFW
{
	/// <summary>
	/// SMQueueServiceException class.
	/// </summary>
	/// <remarks> "Item" is marked as Serializable so it can be communicated across 
	/// process boundary using remoting.
	/// </remarks>
	[Serializable]
	public class  SMQueueServiceException
	{
		/// <summary>
		/// This is a plain data record and not a System.Exception, so it can be serialized across
		/// the process boundary and cannot be thrown.
		/// </summary>
		public SMJob Job;					// job object, may be null 
		public int JobID;					// job ID, if zero, ignore
		public uint ErrorCode;				// error code 
		public string Message;				// Exception message 
		public string Source;				// Exception source line 
		public string StackTrace;			// Exception stack trace 
		public  SMQueueServiceException InnerException; // Exception inner exception 

		/// <summary> Constructs a QueueException with a specified message.
		/// </summary>
		public SMQueueServiceException (string message, Exception innerException)
		{
			// innerException must not be null, because its Message is read right away. Only the
			// message, source and stack trace are kept, and the original exception's own inner
			// chain is dropped.
			Message = message;
			// Copy InnerException
			InnerException = new SMQueueServiceException(innerException.Message);
			InnerException.Source = innerException.Source;
			InnerException.StackTrace = innerException.StackTrace;
		}

		/// <summary> Constructs a SMQueueServiceException with a specified message
		/// and fills in the stack trace of the existing exception.
		/// </summary>
		public SMQueueServiceException (string message, SMQueueServiceException innerException)
		{
		Message = message;
		// Copy InnerException
		InnerException = innerException;
		}


		/// <summary> Create an SMQueueServiceException with specific message.
		/// </summary>
		public SMQueueServiceException(string message)
		{
		     // The fields that are not set here keep their type defaults: ErrorCode is 0 and the
		     // strings are null.
		     Message = message;
		}

		/// <summary> Create an SMQueueServiceException with specific message.
		/// </summary>
		public SMQueueServiceException()
		{
			Job = null;
			// The default error code is a generic failure HRESULT. The other constructors leave
			// ErrorCode at 0.
			ErrorCode = 0x80004005;
			JobID = 0;
			Message = string.Empty;
			Source = string.Empty;
			StackTrace = string.Empty;
			InnerException = null;
		}
	}
}
