/*
 * Controls the player ship. Update reads the arrow or WASD keys and the fire keys and runs the
 * invincibility blink, while FixedUpdate moves the ship and clamps it to the play area. Contact
 * with enemy bullets or Destructible enemies costs a hit through Hit, which reports the remaining
 * count to Nivel and returns the ship to its spawn. Power-ups switch which child Disparador
 * shooters are enabled, and the third hit calls Nivel.ResetearNivel.
 */
using UnityEngine;

public class Nave : MonoBehaviour
{
    private Disparador[] disparadores;
    public GameObject audioDisparo;

    public GameObject audioMuerte;
    public GameObject audioPowerUp;
    
    

    public GameObject explosion;

    private int hits = 3;

    private float timerInvencibilidad = 1f;
    private float tiempoInvencibilidad = 1.5f;

    private float velMovimiento = 4.0f;

    private Vector2 posicionInicial;
    private bool invencible;

    private bool movArriba;
    private bool movAbajo;
    private bool movIzq;
    private bool movDer;

    private bool shoot;

    private int nivelArma;
    private SpriteRenderer spriteRender;

    private void Awake()
    {
        posicionInicial = transform.position;
        spriteRender = transform.Find("Sprite").GetComponent<SpriteRenderer>();

    }


    // Start is called before the first frame update
    void Start()
    {
        // Every child shooter is armed, but only those needing power-up level 0 stay enabled; the
        // rest wait for SetNivelDisparador.
        disparadores = transform.GetComponentsInChildren<Disparador>();

        foreach (var d in disparadores)
        {
            d.activo = true;
            if(d.nivelNecesarioPowerUp != 0)
            {
                d.gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        movArriba = Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W);
        movAbajo = Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S);
        movIzq = Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A);
        movDer = Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D);

        shoot = Input.GetKeyDown(KeyCode.Z) || Input.GetKey(KeyCode.I);
        
        if (shoot)
        {
            shoot = false;
            foreach (var d in disparadores)
            {
                // Disabled shooters are skipped, so the weapon level decides how many bullets
                // spawn; the sound plays once per volley.
                if (d.gameObject.activeSelf)
                {
                    d.Disparar();
                }
            }

            Instantiate(audioDisparo);
        }

        if (invencible)
        {
            // The timer starts at 1 and is zeroed when it expires, so the first invincibility
            // lasts about 0.5 seconds and later ones about 1.5.
            if (timerInvencibilidad >= tiempoInvencibilidad)
            {
                timerInvencibilidad = 0f;
                invencible = false;
                spriteRender.enabled = true;
            }
            else
            {
                timerInvencibilidad += Time.deltaTime;
                // Toggling the renderer every frame makes the ship blink; the expiry branch turns
                // it back on so the ship ends visible.
                spriteRender.enabled = !spriteRender.enabled;
            }
        }
    }

    private void FixedUpdate()
    {
        var posActual = (Vector2)transform.position;

        float velMov = velMovimiento * Time.fixedDeltaTime;

        Vector2 direccion = Vector2.zero;

        if(movArriba)
            direccion.y += velMov;

        if(movAbajo)
            direccion.y -= velMov;

        if(movIzq)
            direccion.x -= velMov;

        if(movDer)
            direccion.x += velMov;

       

        // Diagonal input gives a step of velMov times about 1.414. Scaling by velMov/magnitud caps
        // it: with velMov 0.08, each axis becomes about 0.0566.
        var magnitud = Mathf.Sqrt(direccion.x * direccion.x + direccion.y * direccion.y);

        if(magnitud > velMov)
        {
            float teta = velMov / magnitud;
            direccion *= teta;
        }

        posActual += direccion;



        // These clamps keep the ship within x 0.25 to 16.75 and y 1 to 9.
        if(posActual.x <= 0.25f)
        {
            posActual.x = 0.25f;
        }

        if(posActual.x >= 16.75f)
        {
            posActual.x = 16.75f;
        }

        if(posActual.y <= 1.0f)
        {
            posActual.y = 1.0f;
        }

        if(posActual.y >= 9.0f)
        {
            posActual.y = 9.0f;
        }

        transform.position = posActual;

    }

    private void ResetearNave()
    {
        transform.position = posicionInicial;
        Nivel.instance.ResetearNivel();
    }

    private void Hit(GameObject gameObjectHit)
    {
        // While invincible, a contact does nothing, and the colliding object is not destroyed.
        if (!invencible)
        {
            hits--;
            Nivel.instance.QuitarVida(hits);
            // Starting from 3 hits, the third contact resets the level; earlier contacts grant
            // invincibility and send the ship back to its spawn.
            if(hits == 0)
            {
                ResetearNave();
            }
            else
            {
                invencible = true;
                transform.position = posicionInicial;

            }

            Destroy(gameObjectHit);

            Instantiate(audioMuerte);
        }
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        var balaMain = collision.GetComponent<BalaMain>();
        if(balaMain != null)
        {
            if (balaMain.esEnemiga)
            {
                Instantiate(explosion, transform.position, Quaternion.identity);
                Hit(balaMain.gameObject);
            }
                
            
        }

        var destructible = collision.GetComponent<Destructible>();
        if(destructible != null)
        {
            // The enemy count drops only when Hit will actually destroy the enemy, matching the
            // invincibility check inside Hit.
            if (!invencible)
                Nivel.instance.QuitarEnemigo();
            Hit(destructible.gameObject);
        }

        var powerUp = collision.GetComponent<PowerUp>();


        if(powerUp != null)
        {
            // If both flags are set, level 2 wins because it is applied last.
            if (powerUp.disparoDoble)
            {
                SetNivelDisparador(1);
            }

            if (powerUp.disparoTriple)
            {
                SetNivelDisparador(2);
            }
            

            Instantiate(audioPowerUp);
            Destroy(powerUp.gameObject);
        }
    }

    
    private void SetNivelDisparador(int nivel)
    {
        nivelArma = nivel;

        foreach (var d in disparadores)
        {
            // Only shooters tagged with the current level stay enabled, so the level-1 and level-2
            // sets replace each other rather than add up.
            if( d.nivelNecesarioPowerUp == nivelArma)
            {
                d.gameObject.SetActive(true);
            }
            else
            {
                d.gameObject.SetActive(false);
            }
        }
    }

}
