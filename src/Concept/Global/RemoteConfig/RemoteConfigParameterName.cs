/*
 * Names the remote parameters: mob health, mob damage and auto attack.
 */
namespace Brarorix.Concept.Global.RemoteConfig
{
    public enum RemoteConfigParameterName
    {
        MobHealth,
        MobDamage,
        IsAutoAttack
    }
}
