using UnityEngine;

public class MoverOnda : MonoBehaviour
{
    private float centroOndaX;

    public float amplitud = 2f;
    public float frecuencia = 0.5f;

    public bool invertido;

    public bool boss;

    private bool entroPantalla;
    private bool moverse;
    // Start is called before the first frame update
    void Start()
    {
        centroOndaX = transform.position.x; //Nace justo en el medio de la onda
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void FixedUpdate()
    {
        Vector2 posicion = transform.position;
        // x is a sine of the current height; with frecuencia 0.5 and amplitud 2, at y = π, x =
        // center + 2.
        var xNuevo = Mathf.Sin(posicion.y*frecuencia)*amplitud;
       
        
        if (invertido)
        {
            xNuevo = xNuevo * -1;
        }
        
        
        posicion.x =  xNuevo + centroOndaX; 
        
        transform.position = posicion;
    }
}
