public static class GPGSIds
{
    /// <summary>
    /// Google Play Games id of the moto_attack leaderboard.
    /// </summary>
    public const string leaderboard_moto_attack = "YOUR_LEADERBOARD_ID"; //Leaderboard Name moto_attack
}
