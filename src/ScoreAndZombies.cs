/*
 * Drives the HUD text for score, zombie count, wave banner, ammo, the reload hint and the shop
 * prompt, and settles shop purchases against the score. Other scripts call these methods directly.
 * currentMain is set by WeaponShop through updateCurrentMain, and UpdateShop reads it to word the
 * prompt as a purchase or a refill.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ScoreAndZombies : MonoBehaviour
{
    public GameObject ScoreCounter;
    public GameObject ZombieCounter;
    public GameObject WaveCounter;
    public GameObject AmmoCounter;
    public GameObject ReloadText;
    public GameObject ShopText;
    /// <summary>
    /// Static, so every instance shares one value.
    /// </summary>
    private static int currentMain = 1;
    private int Score;
    private int Zombies;
    private int Wave;
    private int Ammo1;
    private int Ammo2;
    private int weaponType;
    private IEnumerator coroutine;



    public void updateScore(int amount)
    {
        Score = Score + amount;
        ScoreCounter.GetComponent<TextMeshProUGUI>().text = ("Score: "+Score);
    }

    public void updateZombies(int amount)
    {
        Zombies = amount;
        ZombieCounter.GetComponent<TextMeshProUGUI>().text = ("Zombies: "+Zombies);
    }

    /// <summary>
    /// Shows the wave banner with its number for 5 seconds, then hides it.
    /// </summary>
    public IEnumerator WaveTimer(int amount)
    {
        Wave = amount;
        WaveCounter.SetActive(true);
        WaveCounter.GetComponent<TextMeshProUGUI>().text = ("Wave: " + Wave);
        yield return new WaitForSeconds(5f);
        WaveCounter.SetActive(false);
    }

    public void updateWave(int amount)
    {
        coroutine = WaveTimer(amount);
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Type 0 shows grenades out of 4, and type 1 shows magazine/reserve; any other type changes no
    /// text but still runs the reload-hint check on the old Ammo1.
    /// </summary>
    public void updateAmmo(int type, int amount1, int amount2)
    {
        weaponType = type;
        if (weaponType == 0)
        {
            Ammo1 = amount1;
            AmmoCounter.GetComponent<TextMeshProUGUI>().text = ("Grenades: "+Ammo1+"/4");
        }
        if (weaponType == 1)
        {
            Ammo1 = amount1;
            Ammo2 = amount2;
            AmmoCounter.GetComponent<TextMeshProUGUI>().text = ("Bullets: " + Ammo1+"/"+ Ammo2);
        }

        // The reload hint appears only for a gun whose magazine is empty.
        if (Ammo1 == 0 && weaponType == 1)
        {
            ReloadText.SetActive(true);
        }else
        {
            ReloadText.SetActive(false);
        }
    }

    /// <summary>
    /// A shop that sells the other weapon offers a purchase, and one that sells the current weapon
    /// offers a refill; when value is false the prompt is hidden.
    /// </summary>
    public void UpdateShop(bool value, int BuyableWeapon)
    {
        ShopText.SetActive(true);

        //Buy Other type of weapon
        if (BuyableWeapon == 1 && currentMain == 2)
        {
            ShopText.GetComponent<TextMeshProUGUI>().text = "[F] Buy Pistol for 1000";
        }
        if (BuyableWeapon == 2 && currentMain == 1)
        {
            ShopText.GetComponent<TextMeshProUGUI>().text = "[F] Buy Rifle for 3000";
        }

        ShopText.SetActive(true);

        //Refill ammo
        if (BuyableWeapon == 1 && currentMain == 1)
        {
            ShopText.GetComponent<TextMeshProUGUI>().text = "[F] Refill Pistol ammo for 500";
        }
        if (BuyableWeapon == 2 && currentMain == 2)
        {
            ShopText.GetComponent<TextMeshProUGUI>().text = "[F] Refill Rifle ammo for 1500";
        }

        if (value == false)
        {
            ShopText.SetActive(false);
        }
    }

    public void updateCurrentMain(int value)
    {
        currentMain = value;
    }

    /// <summary>
    /// A price equal to the score is accepted; for example, a score of 3000 buys the rifle and
    /// leaves 0. The result goes back to the source shop's WeaponShop.
    /// </summary>
    public void checkAffordable(int price, GameObject source, int weapon)
    {
        if(price <= Score)
        {
            updateScore(-(price));
            source.GetComponent<WeaponShop>().purchaseComplete(true, weapon);
        }
        else
        {
            source.GetComponent<WeaponShop>().purchaseComplete(false, weapon);
        }
    }
}
