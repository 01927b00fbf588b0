using UnityEngine;

/// <summary>
/// In-app purchases. The billing service comes later; here nothing is bought or restored.
/// </summary>
public class PoserBillingManager : MonoBehaviour
{
    public static PoserBillingManager instance;

    void Awake()
    {
        instance = this;
    }

    // gives back what the account bought before
    public void Restore()
    {
    }
}
