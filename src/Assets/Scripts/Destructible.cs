/*
 * Gives an enemy a hit count and a point value. It registers with Nivel on Start and unregisters
 * when it falls below y -2 or is shot down. It stays inert until it first drops below y 9.9, which
 * switches on its child Disparador shooters and, for a boss, plays a sound. Only BalaMain bullets
 * not marked esEnemiga damage it.
 */
using UnityEngine;

public class Destructible : MonoBehaviour
{
    public GameObject audioMuerte;

    public GameObject audioPicho;
    public GameObject explosion;

    public bool boss;

    public int valorPuntos=100;

    public int hits = 1;

    private bool activo;
    // Start is called before the first frame update
    void Start()
    {
        Nivel.instance.AgregarEnemigo();
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.y < -2f)
        {
            Destroy(gameObject);
            Nivel.instance.QuitarEnemigo();
        }

        // activo latches true, so this block runs only once per enemy.
        if(transform.position.y < 9.9f && !activo)
        {
            if (boss)
            {
                Instantiate(audioPicho);
            }
            activo = true;

            var disparadores = transform.GetComponentsInChildren<Disparador>();

            foreach(var d in disparadores)
            {
                d.activo = true;
            }

        }
    }



    void OnTriggerEnter2D(Collider2D collision)
    {
        // Until activated, overlapping bullets pass through without being consumed.
        if (!activo)
        {
            return;
        }

        var balaMain = collision.GetComponent<BalaMain>();
        if(balaMain != null)
        {
            if (!balaMain.esEnemiga)
            {
                hits--;
                Destroy(balaMain.gameObject);
                // With the default of 1 hit, a single player bullet scores valorPuntos, spawns the
                // explosion and removes the enemy.
                if (hits == 0)
                {
                    Nivel.instance.AgregarScore(valorPuntos);
                    DestruirEnemigo();
                    Instantiate(audioMuerte);
                }
            }
        }

    }


    private void DestruirEnemigo()
    {
        Instantiate(explosion, transform.position, Quaternion.identity);
        Nivel.instance.QuitarEnemigo();
        Destroy(gameObject);
    }

}
