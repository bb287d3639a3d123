namespace bririlin.unity.io
{
	/// <summary>
	/// The result of the game's last HTTP connection, set by the code that connects: 0 when it
	/// succeeded, -1 when no connection could be made, otherwise the HTTP status of the failure.
	/// </summary>
	public static class Http
	{
		public static int errorCode_;

		public static int GetErrorCode()
		{
			return errorCode_;
		}
	}
}
