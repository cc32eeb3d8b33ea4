/*
 * Runs a scene timer in every scene except Nivel1. After 15 seconds it loads CutScene, or in Final
 * after 65 seconds it loads Menu, and then the count restarts at 15. CambiarLaEscena loads any
 * named scene on demand.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CambiarEscena : MonoBehaviour
{
    private float timerCutScene = 15f;
    // Start is called before the first frame update
    void Start()
    {
        if(SceneManager.GetActiveScene().name == "Final")
        {
            timerCutScene = 65f;
        }

    }
    public void CambiarLaEscena(string nombreEscena)
    {
        SceneManager.LoadScene(nombreEscena);
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(SceneManager.GetActiveScene().name != "Nivel1");
        // In Nivel1 the timer is frozen, so this script never changes scene there.
        if (SceneManager.GetActiveScene().name == "Nivel1")
        {
            return;
        }
        if (timerCutScene <= 0)
        {
             if(SceneManager.GetActiveScene().name == "Final")
                {
                SceneManager.LoadScene("Menu");
            }
            else
            {
                SceneManager.LoadScene("CutScene");
            }
            
            timerCutScene = 15f;
        }
        else
        {
            timerCutScene -= Time.deltaTime;
        }
    }
}
