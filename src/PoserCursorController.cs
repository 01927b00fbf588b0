using UnityEngine;

/// <summary>
/// The mark over the selected object: it follows its target and hides when there is none.
/// </summary>
public class PoserCursorController : MonoBehaviour
{
    public GameObject cursorMark;
    public Vector3 offset = Vector3.zero;

    private GameObject target;

    public void SetCursor(GameObject _target)
    {
        target = _target;
        if (cursorMark != null)
        {
            cursorMark.SetActive(_target != null);
        }
        FollowTarget();
    }

    void LateUpdate()
    {
        FollowTarget();
    }

    private void FollowTarget()
    {
        if (target == null)
        {
            // The target was destroyed without SetCursor(null).
            if (cursorMark != null && cursorMark.activeSelf)
            {
                cursorMark.SetActive(false);
            }
            return;
        }
        if (cursorMark != null)
        {
            cursorMark.transform.position = target.transform.position + offset;
        }
    }
}
