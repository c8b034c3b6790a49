namespace MarvelProtocol.Matchmaking
{
    /// <summary>
    /// The game server's match for a party that started its game: the mission, its difficulty, the
    /// reward bracket and when the warmup ends (server time in ms).
    /// </summary>
    public class MatchResult
    {
        public string MissionId;
        public int Stars;
        public int? BucketLevel;
        public long WarmupEndTs;
    }
}
