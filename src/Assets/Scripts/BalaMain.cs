using UnityEngine;

public class BalaMain : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently awakened bullet; each new instance overwrites it.
    /// </summary>
    public static BalaMain instance;

    public Vector2 direccion = new Vector2(1,0);

    public float speed = 2f;

    public Vector2 velocidad;

    public bool esEnemiga;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, 3f);
    }

    // Update is called once per frame
    void Update()
    {
        // Disparador assigns a unit-length direccion, so speed is in units per second.
        velocidad = direccion * speed;
    }
    private void FixedUpdate()
    {
        var posActual = (Vector2)transform.position;

        posActual += velocidad * Time.fixedDeltaTime;

        transform.position = posActual;
    }
}
