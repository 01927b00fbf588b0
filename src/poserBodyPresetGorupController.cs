/*
 * Holds a pose group's category data and, on Start, fills myChildrenPose with the object's direct
 * children.
 */
using UnityEngine;
using System.Collections.Generic;

public class poserBodyPresetGorupController : MonoBehaviour
{
    public string categoryName;
    public int categoryStringIndex;
    public string iconName;
    public int category;
    public bool isAttachedProps;
    public List<GameObject> myChildrenPose = new List<GameObject>();

    // Use this for initialization
    void Start ()
    {
        // A list already filled beforehand is kept as is, so children are not added twice.
        if(myChildrenPose.Count == 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                myChildrenPose.Add(transform.GetChild(i).gameObject);
            }
        }
	}
}
