namespace Brarorix.Concept.Global
{
    public static class TournamentKeysContainer
    {
        /// <summary>
        /// Here each key string matches its constant name exactly.
        /// </summary>
        public const string PlayerTournamentInfoKey = "PlayerTournamentInfoKey";
        public const string LastTournamentPlayTimeKey = "LastTournamentPlayTimeKey";
        public const string FakeThousandTopKey = "FakeThousandTopKey";
        public const string FakeTenTopKey = "FakeTenTopKey";
    }
}
