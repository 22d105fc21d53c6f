/*
 * Kinds of missions line: main, tournament, challenge, support and boss.
 */
namespace Brarorix.Concept.Menu.Missions
{
    public enum MissionsLineType
    {
        Main,
        Tournament,
        Challenge,
        Support,
        Boss
    }
}
