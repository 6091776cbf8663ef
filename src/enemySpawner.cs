/*
 * Spawns one enemy at enemySpawn when enemyTracker calls pushEnemySpawn, using the fast prefab
 * when asked. It then gives the new enemy its goal, tracker, HUD and wave health through
 * TargetBehaviour.setTarget.
 */
using UnityEngine;

public class enemySpawner : MonoBehaviour
{
    public GameObject enemyPrefab;
    public GameObject FASTenemyPrefab;
    public Transform enemySpawn;
    public int spawnDelay;
    public Transform navmeshTarget;
    public int maxEnemies;
    public GameObject guiStats;

    public void pushEnemySpawn(GameObject Tracker, bool fastZombie, int waveHp)
    {
        if(fastZombie == true)
        {
            GameObject target = GameObject.Instantiate(FASTenemyPrefab, enemySpawn.position, enemySpawn.rotation);
            target.GetComponent<TargetBehaviour>().setTarget(navmeshTarget, Tracker, guiStats, waveHp);
            // Fast enemies also get agent speed 3.
            target.GetComponent<TargetBehaviour>().altZombie();
        }
        else
        {
            GameObject target = GameObject.Instantiate(enemyPrefab, enemySpawn.position, enemySpawn.rotation);
            target.GetComponent<TargetBehaviour>().setTarget(navmeshTarget, Tracker, guiStats, waveHp);
        }
    }
}
