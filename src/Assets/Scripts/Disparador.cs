/*
 * Spawns copies of a BalaMain from its own position, aimed along the x axis of its local rotation.
 * While activo and autoDisparo are set, it waits delayDisparo seconds once and then fires every
 * velAtaque seconds. Disparar can also be called directly, as Nave does.
 */
using UnityEngine;

public class Disparador : MonoBehaviour
{
    public BalaMain balaMain;

    public float velAtaque = 0.5f; //1 disparo por segundos

    private Vector2 direccion;

    public bool autoDisparo;

    public float delayDisparo = 0f;
    private float timerDisparo = 0f;

    private float timerDelay = 0f;

    public bool activo;

    public int nivelNecesarioPowerUp;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!activo)
        {
            return;
        }

        direccion = (transform.localRotation * Vector2.right).normalized;

        if (autoDisparo)
        {
            if(timerDelay >= delayDisparo)
            {
                if (timerDisparo >= velAtaque)
                {
                    Disparar();
                    timerDisparo = 0f;
                }
                else
                {
                    // After a shot the timer restarts at zero and grows only on frames that don't
                    // fire, so shots are spaced at least velAtaque apart.
                    timerDisparo += Time.deltaTime;
                }
            }
            else
            {
                timerDelay += Time.deltaTime;
            }
           
        }
    }

    public void Disparar()
    {
        // Instantiate clones the prefab's field values, so esEnemiga and speed carry over, and
        // only the direction is overwritten.
        var bala = Instantiate(balaMain.gameObject, transform.position, Quaternion.identity).GetComponent<BalaMain>();
        bala.direccion = direccion;

    }

}
