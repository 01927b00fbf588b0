/*
 * Cycles an option button through a list of labels. On each click, it sends the new element index
 * with myID to the parent's poserMainPopupController.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoserOptionToggleController : MonoBehaviour
{
    public UILabel labelText;

    public bool isInit = false;
    public int myID; //optiontype
    public int curElement;
    public int maxElement;
    public GameObject myParent;

    public bool bLockOption = false;

    public List<string> myElementStrList = new List<string>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Keeps the caller's list itself. _cur must be a valid index into it, and the list needs at
    /// least _count entries, because clicks index up to _count - 1.
    /// </summary>
    public void Init(GameObject _parent, int _id, string _title, int _count, int _cur, List<string> listElements, bool _isLockElement)
    {
        if (myElementStrList.Count > 0)
        {
            myElementStrList.Clear();
        }

        myID = _id;
        myParent = _parent;
        curElement = _cur;
        maxElement = _count;
        myElementStrList = listElements;
        labelText.text = myElementStrList[_cur];
        isInit = true;
        bLockOption = _isLockElement;
    }

    /// <summary>
    /// Ignored before Init, when there are fewer than two elements, or when the option is locked.
    /// Wraps after the last element: with maxElement 3, element 2 becomes 0.
    /// </summary>
    public void OnClickThis()
    {
        if (isInit == false)
        {
            return;
        }

        if (maxElement <= 1)
        {
            return;
        }

        if (bLockOption)
        {
            return;
        }

        curElement++;
        if (curElement >= maxElement)
        {
            curElement = 0;
        }
        labelText.text = myElementStrList[curElement];
        myParent.GetComponent<poserMainPopupController>().SetChangeOption_Toggle(myID, curElement);
    }

}
