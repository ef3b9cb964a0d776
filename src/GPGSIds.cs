public static class GPGSIds
{
    /// <summary>
    /// Google Play Games leaderboard identifier, named moto_attack in the trailing comment.
    /// </summary>
    public const string leaderboard_moto_attack = "YOUR_LEADERBOARD_ID"; //Leaderboard Name moto_attack
}
