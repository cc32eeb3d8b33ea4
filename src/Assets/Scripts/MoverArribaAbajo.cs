/*
 * Scrolls an object downward at velocidadMov each physics step. For a boss, dropping below y 5
 * switches it to drift upward at 0.1 per second. Once it rises above 7.35 it descends again at
 * that slow speed, so it bobs between those heights.
 */
using UnityEngine;

public class MoverArribaAbajo : MonoBehaviour
{
    public float velocidadMov = 5f;
    private bool moverse = true;

    public bool boss;

    private bool entroPantalla;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.y < 5f && boss)
        {
            entroPantalla = true;
            moverse = false;
            velocidadMov = 0.1f;
        }
        if(transform.position.y > 7.35f && boss && entroPantalla)
        {
            entroPantalla = false;
            moverse = true;
        }
        
    }

    private void FixedUpdate()
    {
        Vector2 posicion = transform.position;
        if (moverse)
        {
            
            posicion.y -= velocidadMov * Time.fixedDeltaTime;
            transform.position = posicion;
        }
        
        if (entroPantalla)
        {
            posicion = transform.position;
            posicion.y += velocidadMov * Time.fixedDeltaTime;
            transform.position = posicion;
            
        }
        
    }
}
