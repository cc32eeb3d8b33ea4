using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public bool disparoDoble;
    public bool disparoTriple;
    public bool atravezarEnemigos;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Removed once it falls below y -2, the same cutoff enemies use.
        if(transform.position.y < -2f)
        {
            Destroy(gameObject);
        }
    }
}
