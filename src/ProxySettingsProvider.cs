/*
 * Keeps one lazily created instance holding an optional web proxy that callers read through
 * GetProxy.
 */
using System.Net;

public sealed class ProxySettingsProvider
{
	private static ProxySettingsProvider instance;

	public IWebProxy Proxy;

	public static ProxySettingsProvider Instance()
	{
		return ProxySettingsProvider.instance ?? (ProxySettingsProvider.instance = new ProxySettingsProvider());
	}

	public IWebProxy GetProxy()
	{
		return Proxy;
	}
}
