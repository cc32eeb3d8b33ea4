/*
 * Removes the explosion object from the scene once FinExplosion runs.
 */
using UnityEngine;

public class ExplosionAnimacion : MonoBehaviour
{
    private void FinExplosion()
    {
        Destroy(gameObject);
    }
}
