/*
 * Deals 300 damage, through its TargetBehaviour, to any object on layer 6 that collides with this
 * explosion.
 */
using UnityEngine;

public class ExplosionBehaviour : MonoBehaviour
{
    LayerMask targetMask = 6;
    private int explosionDamage = 300;
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == 6)
        {
            collision.gameObject.GetComponent<TargetBehaviour>().OnHit(explosionDamage);
        }
    }
}
