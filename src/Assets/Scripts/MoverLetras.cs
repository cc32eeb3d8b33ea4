using UnityEngine;

public class MoverLetras : MonoBehaviour
{
    public float velocidadMov = 5f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Falls at velocidadMov units per second with no stop or limit.
    /// </summary>
    private void FixedUpdate()
    {
        Vector2 posicion = transform.position;
        posicion.y -= velocidadMov * Time.fixedDeltaTime;
        transform.position = posicion;
    }
}
