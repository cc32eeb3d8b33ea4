/*
 * Returns from a cutscene to Menu, either when Z is held or when a timer runs out: 65 seconds in
 * Final and 38 elsewhere. The key is sampled each frame in Update and acted on in FixedUpdate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Skip : MonoBehaviour
{
    private bool teclaSkip;
    private float timerCutScene = 38f;
    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Final")
        {
            timerCutScene = 65f;
        }
        else
        {
            timerCutScene = 38;

        }   
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(timerCutScene);
        teclaSkip = Input.GetKey(KeyCode.Z);
        if (timerCutScene <= 0)
        {
            SceneManager.LoadSceneAsync("Menu");
            timerCutScene = 38f;
        }
        else
        {
            timerCutScene -= Time.deltaTime;
        }
    }

    private void FixedUpdate()
    {
        if (teclaSkip)
        {
    
            SceneManager.LoadSceneAsync("Menu");
        }
    
    }
}
