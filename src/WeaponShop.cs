/*
 * A shop zone. While a layer-7 collider is inside its trigger, pressing F asks ScoreAndZombies to
 * charge a price based on this shop's BuyableWeapon and the shared currentMain. ScoreAndZombies
 * then calls purchaseComplete back. On success, currentMain becomes the bought weapon and
 * PlayerActions.buyWeapon resets the player's gun; on failure the prompt shows a message.
 */
using TMPro;
using UnityEngine;

public class WeaponShop : MonoBehaviour
{
    public GameObject thisShop;
    public GameObject Player;
    public GameObject guistats;
    public GameObject Pistol;
    public GameObject Rifle;
    public int BuyableWeapon;
    private bool insideShoppingBox;
    /// <summary>
    /// Static, so a purchase at one shop changes the prices at every other shop.
    /// </summary>
    private static int currentMain = 1;
    
    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.layer == 7)
        {
            guistats.GetComponent<ScoreAndZombies>().UpdateShop(true, BuyableWeapon);
            insideShoppingBox = true;
        }
    }
    private void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.layer == 7)
        {
            guistats.GetComponent<ScoreAndZombies>().UpdateShop(false, BuyableWeapon);
            insideShoppingBox = false;
        }
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.F) && insideShoppingBox == true)
        {
            // Refills cost 500 for the pistol and 1500 for the rifle; switching weapons costs 3000
            // for the rifle and 1000 for the pistol.
            if(currentMain == 1 && BuyableWeapon == 1)
            {
                guistats.GetComponent<ScoreAndZombies>().checkAffordable(500, thisShop, BuyableWeapon);
            }
            else if (currentMain == 1 && BuyableWeapon == 2)
            {
                guistats.GetComponent<ScoreAndZombies>().checkAffordable(3000, thisShop, BuyableWeapon);
            }
            else if (currentMain == 2 && BuyableWeapon == 1)
            {
                guistats.GetComponent<ScoreAndZombies>().checkAffordable(1000, thisShop, BuyableWeapon);
            }
            else if (currentMain == 2 && BuyableWeapon == 2)
            {
                guistats.GetComponent<ScoreAndZombies>().checkAffordable(1500, thisShop, BuyableWeapon);
            }
            // The purchase callback has already run, so this passes any new weapon to the HUD for
            // the next prompt.
            guistats.GetComponent<ScoreAndZombies>().updateCurrentMain(currentMain);
        }
    }

    public void purchaseComplete(bool confirm, int value)
    {
        if (confirm == true)
        {
            currentMain = value;
            Player.GetComponent<PlayerActions>().buyWeapon(value);
        }else
        {
            guistats.GetComponent<ScoreAndZombies>().ShopText.GetComponent<TextMeshProUGUI>().text = "Not enough points.";
        }
    }
    private void Start()
    {
        // Shows the display model of the weapon this shop sells.
        if (BuyableWeapon == 1) { Pistol.SetActive(true); }
        if (BuyableWeapon == 2) { Rifle.SetActive(true); }
    }
}
