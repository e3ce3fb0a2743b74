using System;

namespace HTTP
{
	/// <summary>
	/// The server answered 409 Conflict.
	/// </summary>
	public class HttpConflictException : Exception
	{
		public HttpConflictException(string message) : base(message)
		{
		}
	}
}
