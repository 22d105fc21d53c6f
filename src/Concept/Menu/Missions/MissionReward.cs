namespace Brarorix.Concept.Menu.Missions
{
    /// <summary>
    /// What a round pays: the mission's own points, set by MissionsManager on payout, plus what the
    /// player earned in the round (kills, headshots, pickups, bonus). Total is the money paid.
    /// </summary>
    public class MissionReward
    {
        public MissionReward(int missionPoints, int killCount, int killPoints, int headshotCount,
            int headshotPoints, int pickUpCount, int pickUpPoints, int bonusPoints)
        {
            MissionPoints = missionPoints;
            KillCount = killCount;
            KillPoints = killPoints;
            HeadshotCount = headshotCount;
            HeadshotPoints = headshotPoints;
            PickUpCount = pickUpCount;
            PickUpPoints = pickUpPoints;
            BonusPoints = bonusPoints;
        }

        public int MissionPoints { get; set; }
        public int KillCount { get; private set; }
        public int KillPoints { get; private set; }
        public int HeadshotCount { get; private set; }
        public int HeadshotPoints { get; private set; }
        public int PickUpCount { get; private set; }
        public int PickUpPoints { get; private set; }
        public int BonusPoints { get; private set; }

        public int Total()
        {
            return MissionPoints + KillPoints + HeadshotPoints + PickUpPoints + BonusPoints;
        }
    }
}
