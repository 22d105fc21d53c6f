/*
 * Asset that holds a serialized array of UI prefabs and exposes that same array through a
 * getter-only property.
 */
namespace Brarorix.Concept.Common.BaseUIClasses.CustomizableUI
{
    using UnityEngine;

    [CreateAssetMenu(menuName = "Composite UI/Prefabs aggregator")]
    public class UIPrefabsAggregator : ScriptableObject
    {
        [SerializeField] private GameObject[] prefabs;

        public GameObject[] UIPrefabs
        {
            get { return prefabs; }
        }
    }
}
