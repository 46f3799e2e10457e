/*
 * Declares the playlist operations: parsing M3U text or a stream into entries, downloading a
 * playlist with an optional Accept value, and fetching account information by user name and
 * password.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using torvizo_player.M3U.Models;
using torvizo_player.M3U.Xtream.Entities;

public interface PlaylistSourceBase
{
	Task<List<M3UEntry>> ParseContentAsync(string source, CancellationToken token);

	Task<List<M3UEntry>> LoadPlaylistAsync(string url, string accept, CancellationToken token);

	Task<List<M3UEntry>> ParseStreamAsync(Stream stream, CancellationToken token);

	Task<MagUserInfo> GetUserInfoAsync(string userName, string password, CancellationToken token);
}
