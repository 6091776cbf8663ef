using UnityEngine;

/// <summary>
/// Overlays only switch on as health drops. All three clear together only when health is exactly
/// 100.
/// </summary>
public class DamageLevels : MonoBehaviour
{
    public GameObject Level1;
    public GameObject Level2;
    public GameObject Level3;

    public void checkDamage(int amount)
    {
        if(amount < 80)
        {
            Level1.SetActive(true);
        }
        if (amount < 55)
        {
            Level2.SetActive(true);
        }
        if (amount < 20)
        {
            Level3.SetActive(true);
        }
        if (amount == 100)
        {
            Level1.SetActive(false);
            Level2.SetActive(false);
            Level3.SetActive(false);
        }
    }
}
