/*
 * Holds one playlist entry: its title, its URL and its key-value attributes.
 */
using System.Collections.Generic;

namespace torvizo_player.M3U.Models
{
	public sealed class M3UEntry
	{
		public string Title;

		public string Url;

		public Dictionary<string, string> Attributes = new Dictionary<string, string>();
	}
}
