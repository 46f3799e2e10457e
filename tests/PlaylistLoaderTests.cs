/*
 * Tests the playlist loader against literal text and a local HTTP server, then tests the
 * file-signature and unique-path helpers. Serve starts a separate loopback server for each test
 * that calls it. Two tests change static state: the proxy singleton is reset afterwards, and
 * ServerUrl is overwritten.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using torvizo_player.M3U.Models;
using torvizo_player.M3U.Xtream.Entities;
using Xunit;

public class PlaylistLoaderTests
{
	/// <summary>
	/// Mixes CRLF and LF endings, a blank line, commas inside a quoted attribute and inside a
	/// title, and a bare URL with no #EXTINF line, which is expected to become an entry with a null
	/// title.
	/// </summary>
	private const string Playlist = "#EXTM3U\r\n#EXTINF:-1 tvg-id=\"a\" group-title=\"News, World\",BBC, One\r\nhttp://tv/1\r\n\r\n#EXTINF:0,Two\nhttp://tv/2\nhttp://tv/3\n";

	private static string Serve(string path, string body)
	{
		// Port 0 lets the OS pick a free port; the probe is stopped so HttpListener can take it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				HttpListenerContext context = await listener.GetContextAsync();
				// Only an exact path-and-query match gets 200, but the body is written either way.
				context.Response.StatusCode = context.Request.Url.PathAndQuery == path ? 200 : 404;
				await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(body));
				context.Response.Close();
			}
		});
		return prefix;
	}

	[Fact]
	public async Task ParseContentReadsEntries()
	{
		List<M3UEntry> entries = await PlaylistLoader.Instance().ParseContentAsync(Playlist, default);
		Assert.Equal(3, entries.Count);
		Assert.Equal("BBC, One", entries[0].Title);
		Assert.Equal("http://tv/1", entries[0].Url);
		Assert.Equal("News, World", entries[0].Attributes["group-title"]);
		Assert.Equal("Two", entries[1].Title);
		Assert.Empty(entries[1].Attributes);
		Assert.Null(entries[2].Title);
		Assert.Null(await PlaylistLoader.Instance().ParseContentAsync(null, default));
	}

	[Fact]
	public async Task LoadPlaylistDownloadsThroughProxy()
	{
		string server = Serve("/list.m3u", Playlist);
		PlaylistSourceBase loader = PlaylistLoader.Instance();
		Assert.Equal(3, (await loader.LoadPlaylistAsync(server + "list.m3u", null, default)).Count);
		// A 404 comes back as null rather than an exception.
		Assert.Null(await loader.LoadPlaylistAsync(server + "none.m3u", null, default));
		ProxySettingsProvider.Instance().Proxy = new WebProxy(server);
		// Nothing should listen on port 1, so three entries show the request went through the
		// proxy, which is the local server.
		Assert.Equal(3, (await loader.LoadPlaylistAsync("http://127.0.0.1:1/list.m3u", null, default)).Count);
		ProxySettingsProvider.Instance().Proxy = null;
	}

	[Fact]
	public async Task GetUserInfoReadsPlayerApi()
	{
		// The password must arrive URL-encoded, with & as %26, to match the path; TrimEnd drops
		// the prefix's trailing slash.
		PlaylistLoader.ServerUrl = Serve("/player_api.php?username=me&password=a%26b", "{\"user_info\":{\"auth\":1,\"status\":\"Active\",\"exp_date\":1767225600}}").TrimEnd('/');
		MagUserInfo info = await PlaylistLoader.Instance().GetUserInfoAsync("me", "a&b", default);
		Assert.Equal("Active", info.status);
		// exp_date is a JSON number but is read as a string.
		Assert.Equal("1767225600", info.exp_date);
		PlaylistLoader.ServerUrl = "http://127.0.0.1:1";
		Assert.Null(await PlaylistLoader.Instance().GetUserInfoAsync("me", "a&b", default));
	}

	[Fact]
	public void IsKnownSignatureMatchesImageHeaders()
	{
		Assert.True(FileSignatures.IsKnownSignature(0x42, 0x4D, 0x00));
		Assert.True(FileSignatures.IsKnownSignature(0x89, 0x50, 0x4E));
		Assert.True(FileSignatures.IsKnownSignature(0xFF, 0xD8, 0xFF));
		Assert.True(FileSignatures.IsKnownSignature(0x47, 0x49, 0x46));
		Assert.True(FileSignatures.IsKnownSignature(0x49, 0x49, 0x2A));
		Assert.True(FileSignatures.IsKnownSignature(0x4D, 0x4D, 0x00));
		// The same first two bytes with a different third byte are rejected, so the third byte
		// matters here.
		Assert.False(FileSignatures.IsKnownSignature(0x89, 0x50, 0x00));
	}

	[Fact]
	public void CreateUniqueFilePathMakesRootAndTimestampedName()
	{
		string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		string path = root.CreateUniqueFilePath("shot", "a.png");
		Assert.True(Directory.Exists(root));
		Assert.Equal(root, Path.GetDirectoryName(path));
		// The name is the prefix, 17 digits and the given name, joined by underscores.
		Assert.Matches("^shot_[0-9]{17}_a\\.png$", Path.GetFileName(path));
	}
}
