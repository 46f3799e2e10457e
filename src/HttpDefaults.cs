/// <summary>
/// Holds the default Accept header value, which accepts any media type.
/// </summary>
public static class HttpDefaults
{
	public const string Accept = "*/*";
}
