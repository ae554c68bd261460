/// <summary>
/// Services the game reports to, and its leaderboard ids (indexed by board size - 9).
/// </summary>
public class GlobalServices {
	public static GoogleAnalyticsV3 googleAnalytics = new GoogleAnalyticsV3 ();

	public static string[] leaderboards_classic_mode = { "leaderboard_classic_9", "leaderboard_classic_10" };
	public static string[] leaderboards_hard_mode = { "leaderboard_hard_9", "leaderboard_hard_10" };
	public static string[] leaderboards_rotate_mode = { "leaderboard_rotate_9", "leaderboard_rotate_10" };
	public static string[] leaderboards_bomb_mode = { "leaderboard_bomb_9", "leaderboard_bomb_10" };
}
