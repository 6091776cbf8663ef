/*
 * Runs the waves. Update starts one delayed spawn at a time, as long as fewer than enemyPerWave
 * enemies have spawned this wave and at most 20 are counted alive. Each WaitAndPrint picks one of
 * eight spawners and, after a random delay, has it spawn an enemy with health scaled to the wave.
 * enemyKillReciever counts kills; when the living count reaches zero it advances the static wave,
 * resizes the next wave, shows the banner and gives the player grenades.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemyTracker : MonoBehaviour
{
    public float spawnRandomValue1;
    public float spawnRandomValue2;
    public GameObject spawner1;
    public GameObject spawner2;
    public GameObject spawner3;
    public GameObject spawner4;
    public GameObject spawner5;
    public GameObject spawner6;
    public GameObject spawner7;
    public GameObject spawner8;
    public GameObject spawnerTracker;
    private GameObject selectedSpawner;
    private float randomSpawn;
    private int spawnerSelect;
    private IEnumerator coroutine;
    private int enemyAmount;
    private int enemyAmountWave;
    public GameObject guiStats;
    public GameObject player;
    private bool currentlySpawnable = true;
    /// <summary>
    /// With wave 1 this gives 5 enemies, and each later wave adds 3.
    /// </summary>
    private int enemyPerWave = 5 + (3 * (wave - 1));
    public static int wave = 1;

    private IEnumerator WaitAndPrint(float delayTime)
    {
        // The enemy is counted before its delay, so a pending spawn keeps the wave from ending.
        enemyAmount = enemyAmount + 1;
        enemyAmountWave = enemyAmountWave + 1;
        guiStats.GetComponent<ScoreAndZombies>().updateZombies(enemyAmount);
        // The integer upper bound is exclusive, so this picks 1 to 8.
        spawnerSelect = Random.Range(1, 9);
        if (spawnerSelect == 1)
        {
            selectedSpawner = spawner1;
        }
        else if (spawnerSelect == 2)
        {
            selectedSpawner = spawner2;
        }
        else if (spawnerSelect == 3)
        {
            selectedSpawner = spawner3;
        }
        else if (spawnerSelect == 4)
        {
            selectedSpawner = spawner4;
        }
        else if (spawnerSelect == 5)
        {
            selectedSpawner = spawner5;
        }
        else if (spawnerSelect == 6)
        {
            selectedSpawner = spawner6;
        }
        else if (spawnerSelect == 7)
        {
            selectedSpawner = spawner7;
        }
        else if (spawnerSelect == 8)
        {
            selectedSpawner = spawner8;
        }

        bool confirmFast = false;
        // From wave 5, fast enemies have a 1-in-(14 - wave) chance. Wave 5 rolls 1 to 9, a 1-in-9
        // chance, and from wave 13 the range collapses to 1, so every spawn is fast.
        if(wave > 4)
        {
            int randomNumber = 15;
            randomNumber = randomNumber - wave;
            if(randomNumber < 1)
            {
                randomNumber = 1;
            }
            int dice = Random.Range(1, randomNumber);
            if (dice == 1)
            {
                confirmFast = true;
            }
        }

        Debug.Log("Enemy spawning in: " + delayTime.ToString() + " seconds." + "\nSpawn location will be: " + selectedSpawner);
        yield return new WaitForSeconds(delayTime);
        // Health is 90 + 10 × wave, so 100 at wave 1 and 140 at wave 5; a 300-damage blast kills
        // in one hit up to wave 21.
        selectedSpawner.GetComponent<enemySpawner>().pushEnemySpawn(spawnerTracker, confirmFast, 100 + (10 * wave) - 10);
        // Lets Update start the next spawn.
        currentlySpawnable = true;
    }

    public void enemyKillReciever()
    {
        enemyAmount = enemyAmount - 1;
        guiStats.GetComponent<ScoreAndZombies>().updateZombies(enemyAmount);
        guiStats.GetComponent<ScoreAndZombies>().updateScore(50);
        Debug.Log("ENEMY KILLED");
        // The wave ends only when every counted enemy, pending ones included, is dead.
        if(enemyAmount == 0)
        {
            enemyAmountWave = 0;
            wave = wave + 1;
            enemyPerWave = 5 + (3 * (wave-1));
            guiStats.GetComponent<ScoreAndZombies>().updateWave(wave);
            player.GetComponent<PlayerActions>().reloadGrenades();

        }
    }
    void Update()
    {
        if(enemyAmount <= 20 && enemyAmountWave < enemyPerWave && currentlySpawnable == true)
        {
            currentlySpawnable = false;
            randomSpawn = Random.Range(spawnRandomValue1, spawnRandomValue2);
            coroutine = WaitAndPrint(randomSpawn);
            StartCoroutine(coroutine);
        }
    }
    void Start()
    {
        guiStats.GetComponent<ScoreAndZombies>().updateWave(wave);
    }
}
