/*
 * Runs the player's combat. Update reads the mouse, Tab, Escape and R keys to fire, switch, pause
 * and reload, and FixedUpdate regenerates health. instantiateShooting picks grenade mode or gun
 * mode, and currentMain picks pistol (1) or rifle (2); both guns share the PistolAmmo and
 * PistolTotalAmmo counters. shootTimeout is set by every shot or throw and cleared by a coroutine
 * or a mouse release, which limits the fire rate. Each change is pushed to the ScoreAndZombies
 * HUD, and playerHealth is passed to DamageLevels every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerActions : MonoBehaviour
{
    public GameObject bulletPrefab;
    public GameObject explosionPrefab;
    public Transform cameraTransform;
    public Transform shootPoint;
    private Transform explosionPoint;
    /// <summary>
    /// True means grenade mode and false means gun mode; Start flips it once, so play begins in gun
    /// mode.
    /// </summary>
    private bool instantiateShooting = true;
    private float bulletSpeed = 10f;
    /// <summary>
    /// Last thrown grenade, destroyed by throwTimeoutTimer after the throw timeout.
    /// </summary>
    private GameObject thrownGrenade;
    public GameObject raycastFlash;
    public int raycastDamage = 20;
    /// <summary>
    /// Set on enemy contact and cleared by takeDamage one second later, so contact can cost health
    /// at most once a second.
    /// </summary>
    private bool enemyHitableCheck;
    public GameObject damageLevelSystem;
    public int playerMaxHealth = 100;
    public int playerHealth = 100;
    private bool healable = true;
    /// <summary>
    /// Each hit snapshots this count, so a timer can tell whether a later hit has come.
    /// </summary>
    private int hitCount;
    private bool shootTimeout;
    /// <summary>
    /// True while unpaused; shooting is also blocked while it is false.
    /// </summary>
    private bool pausable = true;
    /// <summary>
    /// Magazine size, magazine contents and reserve; buyWeapon reloads all three for either gun.
    /// </summary>
    private int PistolMaxAmmo = 8;
    private int PistolAmmo = 8;
    private int PistolTotalAmmo = 32;
    private int GrenadeAmmo = 2;
    private int currentMain = 1;
    public GameObject Pistol;
    public GameObject PistolAnimated;
    public GameObject Rifle;
    public GameObject RifleAnimated;
    public GameObject Grenade;
    public GameObject guiStats;
    public GameObject pauseMenu;
    private IEnumerator coroutine;

    /// <summary>
    /// Flips the mode and then shows the matching model and HUD line; in grenade mode with no
    /// grenades left, every weapon model is hidden.
    /// </summary>
    void switchWeapon()
    {
        instantiateShooting = !instantiateShooting;

        if (instantiateShooting == true && GrenadeAmmo != 0)
        {
            guiStats.GetComponent<ScoreAndZombies>().updateAmmo(0, GrenadeAmmo, PistolTotalAmmo);
            Pistol.SetActive(false);
            Rifle.SetActive(false);
            Grenade.SetActive(true);
        }
        else if (instantiateShooting == true && GrenadeAmmo == 0)
        {
            guiStats.GetComponent<ScoreAndZombies>().updateAmmo(0, GrenadeAmmo, PistolTotalAmmo);
            Pistol.SetActive(false);
            Rifle.SetActive(false);
            Grenade.SetActive(false);
        }
        else if (currentMain == 1)
        {
            guiStats.GetComponent<ScoreAndZombies>().updateAmmo(1, PistolAmmo, PistolTotalAmmo);
            Pistol.SetActive(true);
            Rifle.SetActive(false);
            Grenade.SetActive(false);
        }
        else if(currentMain == 2)
        {
            guiStats.GetComponent<ScoreAndZombies>().updateAmmo(1, PistolAmmo, PistolTotalAmmo);
            Pistol.SetActive(false);
            Rifle.SetActive(true);
            Grenade.SetActive(false);
        }
    }

    /// <summary>
    /// Brings the hand grenade back only if the player is still in grenade mode and has grenades
    /// left, then removes the thrown object and allows the next throw.
    /// </summary>
    IEnumerator throwTimeoutTimer(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (instantiateShooting == true && GrenadeAmmo != 0) { Grenade.SetActive(true); }
        Destroy(thrownGrenade);
        shootTimeout = false;
    }

    /// <summary>
    /// Swaps the static gun model for its animated one and shows the flash for waitTime; only the
    /// rifle branch clears shootTimeout here.
    /// </summary>
    IEnumerator raycastFlashWait(float waitTime)
    {
        if(currentMain == 1)
        {
            raycastFlash.SetActive(true);
            PistolAnimated.SetActive(true);
            Pistol.SetActive(false);
            yield return new WaitForSeconds(waitTime);
            raycastFlash.SetActive(false);
            PistolAnimated.SetActive(false);
            Pistol.SetActive(true);
        }
        else if (currentMain == 2)
        {
            raycastFlash.SetActive(true);
            RifleAnimated.SetActive(true);
            Rifle.SetActive(false);
            yield return new WaitForSeconds(waitTime);
            raycastFlash.SetActive(false);
            RifleAnimated.SetActive(false);
            Rifle.SetActive(true);
            shootTimeout = false;
        }
    }

    /// <summary>
    /// Each hit costs 40 health, so from 100 the hits leave 60, then 20, and the third hit reaches
    /// -20, which loads scene 2.
    /// </summary>
    IEnumerator takeDamage(float waitTime)
    {
        healable = false;
        hitCount = hitCount + 1;
        int hit = hitCount;
        playerHealth = playerHealth - 40;
        if (playerHealth <= 0)
        {
            SceneManager.LoadScene(2);
        }
        else
        {
            // Another hit can land after 1 second. Regeneration resumes after waitTime in total, 5
            // seconds from OnCollisionStay, unless a later hit has come since.
            yield return new WaitForSeconds(1.0f);
            enemyHitableCheck = false;
            yield return new WaitForSeconds(waitTime - 1.0f);
            // For example, a hit at 0 s and another at 1.5 s make hitCount 2; the first timer ends
            // at 5 s, sees 1 ≠ 2 and leaves regeneration off until the second timer ends at 6.5 s.
            if (hit == hitCount) { healable = true; }
        }
    }

    IEnumerator shootTimeoutTimer(float waitTime)
    {
        coroutine = raycastFlashWait(0.1f);
        StartCoroutine(coroutine);
        yield return new WaitForSeconds(waitTime);
        shootTimeout = false;
    }

    /// <summary>
    /// Called every frame while the left button is held; the HUD is refreshed even when no shot
    /// fires.
    /// </summary>
    void shootWeapon()
    {
        if (shootTimeout == false)
        {
            if (instantiateShooting == true && pausable == true)
            {
                if (GrenadeAmmo != 0)
                {
                    shootTimeout = true;
                    GrenadeAmmo = GrenadeAmmo - 1;
                    Grenade.SetActive(false);
                    // The grenade is launched with an impulse of bulletSpeed along shootPoint's
                    // forward, and throwTimeoutTimer blocks another throw for 2.5 s.
                    thrownGrenade = GameObject.Instantiate(bulletPrefab, shootPoint.position, shootPoint.rotation);
                    Rigidbody rigidbody = thrownGrenade.GetComponent<Rigidbody>();
                    rigidbody.AddForce(rigidbody.transform.forward * bulletSpeed, ForceMode.Impulse);
                    coroutine = throwTimeoutTimer(2.5f);
                    StartCoroutine(coroutine);
                }
                guiStats.GetComponent<ScoreAndZombies>().updateAmmo(0, GrenadeAmmo, PistolTotalAmmo);
            }
            else if (!instantiateShooting && pausable == true)
            {
                if (currentMain == 1)
                {
                    if (PistolAmmo != 0)
                    {
                        // The pistol's timeout stays set until the button is released in Update,
                        // so each click fires one shot.
                        shootTimeout = true;
                        PistolAmmo = PistolAmmo - 1;
                        LayerMask targetMask = LayerMask.GetMask("Target");
                        coroutine = raycastFlashWait(0.1f);
                        StartCoroutine(coroutine);
                        // The ray starts at the camera, not at shootPoint, and only hits the
                        // Target layer, at any range; a hit object needs a TargetBehaviour.
                        if (Physics.Raycast(cameraTransform.position, cameraTransform.forward, out RaycastHit raycastHit, Mathf.Infinity, targetMask))
                        {
                            raycastHit.transform.gameObject.GetComponent<TargetBehaviour>().OnHit(raycastDamage);
                        }
                    }
                }
                else if (currentMain == 2)
                {
                    if (PistolAmmo != 0)
                    {
                        shootTimeout = true;
                        PistolAmmo = PistolAmmo - 1;
                        LayerMask targetMask = LayerMask.GetMask("Target");
                        // The rifle's timeout clears after 0.1 s, so holding the button fires up
                        // to about ten shots a second.
                        coroutine = shootTimeoutTimer(0.1f);
                        StartCoroutine(coroutine);
                        if (Physics.Raycast(cameraTransform.position, cameraTransform.forward, out RaycastHit raycastHit, Mathf.Infinity, targetMask))
                        {
                            raycastHit.transform.gameObject.GetComponent<TargetBehaviour>().OnHit(raycastDamage);
                        }
                    }
                }
                guiStats.GetComponent<ScoreAndZombies>().updateAmmo(1, PistolAmmo, PistolTotalAmmo);
            }
        }
    }

    /// <summary>
    /// Adds two grenades and caps the total at 4; for example, 3 becomes 5 and is then cut back to
    /// 4.
    /// </summary>
    public void reloadGrenades()
    {
        GrenadeAmmo = GrenadeAmmo + 1;
        GrenadeAmmo = GrenadeAmmo + 1;
        while (GrenadeAmmo > 4){ GrenadeAmmo = GrenadeAmmo - 1; }
    }

    /// <summary>
    /// Toggles pause. A timeScale of 0 also freezes physics and the WaitForSeconds timers, so the
    /// cooldowns and regeneration wait until play resumes.
    /// </summary>
    public void checkPause()
    {
        if (pausable == true)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            pausable = false;
            guiStats.SetActive(false);
            pauseMenu.SetActive(true);
            Time.timeScale = 0;
        }
        else if (pausable == false)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            pausable = true;
            guiStats.SetActive(true);
            pauseMenu.SetActive(false);
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Resets the magazine and reserve for the bought gun: 8/80 for the pistol and 30/240 for the
    /// rifle.
    /// </summary>
    public void buyWeapon(int value)
    {
        currentMain = value;
        if (currentMain == 1)
        {
            PistolAmmo = 8;
            PistolMaxAmmo = 8;
            PistolTotalAmmo = 80;
            Rifle.SetActive(false);
            // Setting grenade mode first makes switchWeapon flip into gun mode and redraw the HUD
            // with the new ammo.
            instantiateShooting = true;
            switchWeapon();
            Pistol.SetActive(true);
        }
        else if(currentMain == 2)
        {
            PistolAmmo = 30;
            PistolMaxAmmo = 30;
            PistolTotalAmmo = 240;
            Pistol.SetActive(false);
            instantiateShooting = true;
            switchWeapon();
            Rifle.SetActive(true);
        }
    }

    void OnCollisionStay(Collision collision)
    {
        // Layer 6 is treated as an enemy; the flag lets only one takeDamage start until it clears.
        if (collision.gameObject.layer == 6)
        {
            if (enemyHitableCheck == false)
            {
                enemyHitableCheck = true;
                coroutine = takeDamage(5.0f);
                StartCoroutine(coroutine);
            }
        }
    }
    void Update()
    {
        if (Input.GetKey(KeyCode.Mouse0)) { shootWeapon(); }
        // Releasing the button re-arms the pistol only; the rifle clears its own timeout.
        if (Input.GetKeyUp(KeyCode.Mouse0) && !instantiateShooting && currentMain == 1) { shootTimeout = false; }

        if (Input.GetKeyDown(KeyCode.Tab)) { switchWeapon(); }

        if (Input.GetKeyDown(KeyCode.Escape)) { checkPause(); }

        if (!instantiateShooting && Input.GetKeyDown(KeyCode.R))
        {
            if(PistolTotalAmmo != 0)
            {
                // Moves one round at a time until the magazine is full or the reserve is empty;
                // for example, 3/2 with a magazine of 8 becomes 5/0.
                while (PistolAmmo != PistolMaxAmmo && PistolTotalAmmo != 0)
                {
                    PistolAmmo = PistolAmmo + 1;
                    PistolTotalAmmo = PistolTotalAmmo - 1;
                }
                guiStats.GetComponent<ScoreAndZombies>().updateAmmo(1, PistolAmmo, PistolTotalAmmo);
            }
        }
        
        damageLevelSystem.GetComponent<DamageLevels>().checkDamage(playerHealth);
    }

    void FixedUpdate()
    {
        // Adds one health per physics step, so the regeneration speed depends on the fixed
        // timestep; recovering from 20 to 100 takes 80 steps.
        if (healable == true && playerHealth < playerMaxHealth)
        {
            playerHealth = playerHealth + 1;
        }
    }
    /// <summary>
    /// Flips out of grenade mode into gun mode and draws the first ammo line.
    /// </summary>
    void Start()
    {
        switchWeapon();
    }
}
