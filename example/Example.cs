/*
 * Loads the playlist named by the first command-line argument and prints each entry's group title,
 * title and URL.
 */
#:project ../src/Program.csproj
using System;
using System.Collections.Generic;
using System.Threading;
using torvizo_player.M3U.Models;

List<M3UEntry> entries = await PlaylistLoader.Instance().LoadPlaylistAsync(args[0], null, CancellationToken.None);
foreach (M3UEntry entry in entries)
{
	Console.WriteLine(entry.Attributes.GetValueOrDefault("group-title") + " | " + entry.Title + " | " + entry.Url);
}
