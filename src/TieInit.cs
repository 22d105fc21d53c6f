using UnityEngine;

public class TieInit : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    // Throws when no Cloth component is attached to this GameObject.
	    GetComponent<Cloth>().enabled = true;
	}
}
