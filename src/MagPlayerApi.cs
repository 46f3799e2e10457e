/*
 * Wraps the user_info object of a player API JSON response.
 */
namespace torvizo_player.M3U.Xtream.Entities
{
	public sealed class MagPlayerApi
	{
		public MagUserInfo user_info;
	}
}
