/*
 * Explodes a grenade on a timer. Start waits 2 seconds, spawns the explosion prefab at
 * explosionPoint with no rotation, and destroys the explosion 0.2 seconds later. The blast can
 * only hit what it touches in that window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class grenade : MonoBehaviour
{
    private IEnumerator coroutine;
    public GameObject explosionPrefab;
    public Transform explosionPoint;

    IEnumerator WaitAndPrint(float waitTime)
    {
        Debug.Log("Grenade thrown");
        yield return new WaitForSeconds(waitTime);
        Debug.Log("Grenade exploded!: " + Time.time.ToString() + " seconds");
        GameObject explosion = GameObject.Instantiate(explosionPrefab, explosionPoint.position, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
        yield return new WaitForSeconds(0.2f);
        Destroy(explosion);
    }
    void Start()
    {
        coroutine = WaitAndPrint(2);
        StartCoroutine(coroutine);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
