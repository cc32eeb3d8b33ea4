/*
 * Moves a projectile in a straight line and removes it after three seconds or when it touches a
 * Destructible. Update rebuilds the velocity from direccion and speed each frame, and FixedUpdate
 * applies it each physics step.
 */
using UnityEngine;

public class BalaAtravezar : MonoBehaviour
{
    public Vector2 direccion = new Vector2(1, 0);

    public float speed = 2f;

    public Vector2 velocidad;

    public bool esEnemiga;

    void Start()
    {
        Destroy(gameObject, 3f);
    }

    void Update()
    {
        velocidad = direccion * speed;
    }
    private void FixedUpdate()
    {
        var posActual = (Vector2)transform.position;

        posActual += velocidad * Time.fixedDeltaTime;

        transform.position = posActual;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        var destructible = collision.GetComponent<Destructible>();
        if (destructible != null)
        {
            Destroy(gameObject);
        }
    }
}
