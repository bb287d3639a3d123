using System;
using System.Net.Http;

namespace bririlin.unity.io
{
	/// <summary>
	/// The result of the game's last HTTP connection, set by the code that connects: 0 when it
	/// succeeded, -1 when no connection could be made, otherwise the HTTP status of the failure.
	/// </summary>
	public static class Http
	{
		public static int errorCode_;

		private static readonly HttpClient client_ = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public static int GetErrorCode()
		{
			return errorCode_;
		}

		/// <summary>Posts the body and answers the reply; a failure sets errorCode_ and throws IOException.</summary>
		public static byte[] Post(string url, byte[] body)
		{
			HttpResponseMessage res;
			try
			{
				res = client_.PostAsync(url, new ByteArrayContent(body)).Result;
			}
			catch (Exception e)
			{
				errorCode_ = -1;
				throw new System.IO.IOException("no connection: " + url, e);
			}
			errorCode_ = res.IsSuccessStatusCode ? 0 : (int)res.StatusCode;
			if (errorCode_ != 0)
			{
				throw new System.IO.IOException("HTTP " + errorCode_ + ": " + url);
			}
			return res.Content.ReadAsByteArrayAsync().Result;
		}
	}
}
