// The ids class that the Google Play Games setup generates from the game's resources; the id is a placeholder.
public static class GPGSIds
{
    public const string leaderboard_high_scores = "CgkI0000000000EAIQAQ";
}
