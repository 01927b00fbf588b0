using UnityEngine;

/// <summary>
/// The animation layer: the clip list (the animation preset popup) and the play controls for the
/// selected model, horse or dragon.
/// </summary>
public class PoserAnimationManager : MonoBehaviour
{
    public PoserAnimationPresetPopup clipPanel;
    public GameObject controlPanel;

    public Animator curTarget;
    public RuntimeAnimatorController curController;
    public string curAnimName = string.Empty;
    public bool isPlaying = false;

    /// <summary>
    /// The _modelType picks the clip set, as PoserAnimationPresetPopup.OpenPopup takes it.
    /// </summary>
    public void ShowClipPanel(bool _bShow, int _modelType)
    {
        if (clipPanel == null)
        {
            return;
        }
        if (_bShow)
        {
            clipPanel.OpenPopup(_modelType);
        }
        else
        {
            clipPanel.gameObject.SetActive(false);
        }
    }

    public void ShowControlPanel(bool _bShow)
    {
        if (controlPanel != null)
        {
            controlPanel.SetActive(_bShow);
        }
    }

    void Update()
    {
        // Escape on the play controls leaves the layer as Cancel does; the clip list closes itself.
        if (controlPanel != null && controlPanel.activeSelf)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                OnClickCancel();
            }
        }
    }

    public void Init(Animator _target, RuntimeAnimatorController _anim, string _animName)
    {
        curTarget = _target;
        curController = _anim;
        curAnimName = _animName;
        isPlaying = false;
    }

    public void PlayAnim()
    {
        isPlaying = curTarget != null && curController != null;
        if (isPlaying)
        {
            curTarget.runtimeAnimatorController = curController;
            curTarget.speed = 1f;
            curTarget.enabled = true;
            curTarget.Play(curAnimName);
        }
    }

    // The control panel's buttons keep the pose reached, or go back to the pose before.
    public void OnClickAccept()
    {
        isPlaying = false;
        poserMainManager.instance.CloseAnimationLayer(true);
    }

    public void OnClickCancel()
    {
        isPlaying = false;
        poserMainManager.instance.CloseAnimationLayer(false);
    }
}
