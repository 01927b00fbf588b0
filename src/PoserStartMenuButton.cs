/*
 * Holds an icon sprite and a label, with no behaviour here.
 */
using UnityEngine;

public class PoserStartMenuButton : MonoBehaviour
{
    public UISprite iconSprite;
    public UILabel label;
}
