/*
 * Holds account fields of a player API response, named after its JSON keys.
 */
namespace torvizo_player.M3U.Xtream.Entities
{
	public sealed class MagUserInfo
	{
		public string username;

		public string status;

		public string exp_date;

		public string max_connections;

		public string active_cons;

		public int auth;
	}
}
