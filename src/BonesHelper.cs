/*
 * Component holding inspector-assigned transforms and one flag, exposed through read-only getters
 * so other code can read them but not reassign them through this component.
 */
using UnityEngine;

public class BonesHelper : MonoBehaviour
{
    [SerializeField] private Transform chest;
    [SerializeField] private Transform head;
    [SerializeField] private bool shrinkNeckWithHead;
    [SerializeField] private Transform muzzle;

    public Transform Chest
    {
        get { return chest; }
    }

    public Transform Head
    {
        get { return head; }
    }

    public bool ShrinkNeckWithHead
    {
        get { return shrinkNeckWithHead; }
    }

    public Transform Muzzle
    {
        get { return muzzle; }
    }
}
