using System.Net;

public sealed class ProxySettingsProvider
{
	private static ProxySettingsProvider instance;

	public IWebProxy Proxy;

	public static ProxySettingsProvider acp()
	{
		return ProxySettingsProvider.instance ?? (ProxySettingsProvider.instance = new ProxySettingsProvider());
	}

	public IWebProxy __ned866db5018263848d940533()
	{
		return Proxy;
	}
}
