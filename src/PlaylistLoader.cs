/*
 * Loads M3U playlists and player-API account data over HTTP. Playlist text from a string, a URL or
 * a ready stream all reaches ParseStreamAsync, which runs the line parser in StreamHolder on the
 * thread pool. Account lookups run a blocking request in CredentialHolder on the pool against
 * ServerUrl, and deserialize the JSON reply. Both HTTP paths use the shared proxy setting. The
 * wrapper methods catch every exception and return null instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using libmpv.HttpWeb;
using Newtonsoft.Json;
using torvizo_player.M3U.Models;
using torvizo_player.M3U.Xtream.Entities;

public sealed partial class PlaylistLoader : PlaylistSourceBase
{
	private static PlaylistSourceBase instance;

	public static string ServerUrl = "http://127.0.0.1:8080";

	public PlaylistLoader()
	{
	}

	public static PlaylistSourceBase Instance()
	{
		// Created on the first call and reused after that.
		return PlaylistLoader.instance ?? (PlaylistLoader.instance = new PlaylistLoader());
	}

	public async Task<List<M3UEntry>> ParseContentAsync(string source, CancellationToken token)
	{
		try
		{
			return await ParseStreamAsync(UrlHelper.ToStream(source), token);
		}
		catch
		{
		}
		return null;
	}

	public async Task<List<M3UEntry>> LoadPlaylistAsync(string url, string accept, CancellationToken token)
	{
		try
		{
			using (HttpWebClient client = new HttpWebClient())
			{
				client.Accept = HttpDefaults.Accept;
				client.HttpProxy = ProxySettingsProvider.Instance().GetProxy();
				using (Stream stream = client.GetStream(url))
				{
					if (stream != null)
					{
						// A null stream skips parsing, so the method returns null.
						return await ParseStreamAsync(stream, token).ConfigureAwait(false);
					}
				}
			}
		}
		catch
		{
		}
		return null;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public async Task<List<M3UEntry>> ParseStreamAsync(Stream stream, CancellationToken token)
	{
		StreamHolder holder = new StreamHolder();
		holder.Stream = stream;
		// The token is only checked before the parse starts, because Parse never reads it.
		return await Task.Run(holder.Parse, token).ConfigureAwait(false);
	}

	public async Task<MagUserInfo> GetUserInfoAsync(string userName, string password, CancellationToken token)
	{
		try
		{
			MagPlayerApi api = await GetPlayerApiAsync(userName, password, token);
			return api?.user_info;
		}
		catch
		{
			return null;
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private async Task<MagPlayerApi> GetPlayerApiAsync(string userName, string password, CancellationToken token)
	{
		CredentialHolder holder = new CredentialHolder();
		holder.Password = password;
		holder.UserName = userName;
		return await Task.Run(holder.Load, token).ConfigureAwait(false);
	}

	private sealed partial class StreamHolder
	{
		public Stream Stream;

		public List<M3UEntry> Parse()
		{
			List<M3UEntry> entries = new List<M3UEntry>();
			// One entry gathers title and attributes from #EXTINF lines until a URL line completes
			// it. An #EXTINF with no URL after it is dropped.
			M3UEntry entry = new M3UEntry();
			using (StreamReader reader = new StreamReader(Stream))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = line.Trim();
					if (line.StartsWith("#EXTINF:"))
					{
						// Group 1 is everything up to the first comma outside quotes, and group 2
						// is the title. For example, #EXTINF:-1 tvg-id="a,b",News gives group 1 as
						// -1 tvg-id="a,b" and the title News.
						Match info = Regex.Match(line, "^#EXTINF:((?:\"[^\"]*\"|[^,\"])*),?(.*)");
						entry.Title = info.Groups[2].Value;
						foreach (Match attribute in Regex.Matches(info.Groups[1].Value, "([\\w-]+)=\"([^\"]*)\""))
						{
							// A repeated key keeps its last value.
							entry.Attributes[attribute.Groups[1].Value] = attribute.Groups[2].Value;
						}
					}
					else if (line.Length > 0 && !line.StartsWith("#"))
					{
						entry.Url = line;
						entries.Add(entry);
						entry = new M3UEntry();
					}
				}
			}
			return entries;
		}
	}

	private sealed partial class CredentialHolder
	{
		public string Password;

		public string UserName;

		public MagPlayerApi Load()
		{
			using (HttpWebClient client = new HttpWebClient())
			{
				client.Accept = HttpDefaults.Accept;
				client.HttpProxy = ProxySettingsProvider.Instance().GetProxy();
				// Escaping keeps an & or = in the credentials from breaking the query string.
				using (StreamReader reader = new StreamReader(client.GetStream(PlaylistLoader.ServerUrl + "/player_api.php?username=" + Uri.EscapeDataString(UserName) + "&password=" + Uri.EscapeDataString(Password))))
				{
					return JsonConvert.DeserializeObject<MagPlayerApi>(reader.ReadToEnd());
				}
			}
		}
	}
}
