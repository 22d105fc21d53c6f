/*
 * Data asset that lists one wall prefab per InvisibleWallType plus the next-point marker prefab;
 * AvaliableAreaManager turns the list into a lookup.
 */
namespace Brarorix.Concept.Round.AvaliableArea
{
    using UnityEngine;

    public class AvaliableAreaManagerDataBase : ScriptableObject
    {
        public InvisibleWallObject[] InvisibleWallObjects;
        public GameObject NextPointEffectPrefab;
    }

    [System.Serializable]
    public class InvisibleWallObject
    {
        public InvisibleWallType Type;
        public GameObject InvisibleWallPrefab;
    }
}
