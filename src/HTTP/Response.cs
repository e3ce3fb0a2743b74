namespace HTTP
{
	/// <summary>
	/// What came back: the HTTP status (0 when no answer arrived), the body text, and the error
	/// text when the request could not be made.
	/// </summary>
	public class Response
	{
		public int StatusCode;
		public string Text;
		public string Error;

		public bool IsSuccess { get { return this.Error == null && this.StatusCode >= 200 && this.StatusCode < 300; } }
	}
}
