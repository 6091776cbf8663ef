/*
 * Steers an enemy along the NavMesh toward a goal transform and takes damage from hits. Spawners
 * call setTarget right after instantiating it to hand over its goal, tracker, HUD and health.
 * Update turns the agent back on once the ground is within 1 unit below, then sets its destination
 * to the goal every frame.
 */
using UnityEngine;
using UnityEngine.AI;

public class TargetBehaviour : MonoBehaviour
{
    public GameObject targetObject;
    public Transform goal;
    public GameObject enemyTracker;
    public GameObject guiStats;
    /// <summary>
    /// Only the starting default; setTarget replaces it with the wave's health.
    /// </summary>
    private int hp = 100;

    public void setTarget(Transform target, GameObject Tracker, GameObject gui, int waveHp)
    {
        goal = target;
        enemyTracker = Tracker;
        guiStats = gui;
        hp = waveHp;
    }

    /// <summary>
    /// Each hit scores 10. The agent is off for the knock-up and back on once ground is within 1
    /// unit: at once, or in Update after landing.
    /// </summary>
    public void OnHit(int damage)
    {
        guiStats.GetComponent<ScoreAndZombies>().updateScore(10);
        Rigidbody rigidbody = targetObject.GetComponent<Rigidbody>();
        rigidbody.GetComponent<NavMeshAgent>().enabled  = false;
        rigidbody.AddForce(transform.up * 5f, ForceMode.Impulse);
        if(Physics.Raycast(transform.position, -Vector3.up, 1f)){ rigidbody.GetComponent<NavMeshAgent>().enabled = true; }
        hp = hp - damage;
        // At zero or below, the tracker is told of the kill before targetObject is destroyed.
        if(hp == 0 || hp < 0) { enemyTracker.GetComponent<enemyTracker>().enemyKillReciever(); Destroy(targetObject); }
    }
    void Update()
    {
        if (!GetComponent<NavMeshAgent>().enabled) { GetComponent<NavMeshAgent>().enabled = Physics.Raycast(transform.position, -Vector3.up, 1f); }
        if (GetComponent<NavMeshAgent>().enabled) { GetComponent<NavMeshAgent>().destination = goal.position; }
    }
    /// <summary>
    /// Raises the agent's speed to 3, used for fast enemies.
    /// </summary>
    public void altZombie()
    {
        GetComponent<NavMeshAgent>().speed = 3f;
    }
}
