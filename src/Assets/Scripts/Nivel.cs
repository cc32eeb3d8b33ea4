/*
 * Holds level-wide state reached through the static instance: enemy count, score and lives, with
 * their UI texts found by name in Awake. When the enemy count returns to zero or CambiarNivel is
 * called, Update waits 3 seconds and loads the next entry of niveles. ResetearNivel clears
 * bullets, score and count, then loads GameOver.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Nivel : MonoBehaviour
{
    public static Nivel instance;

    private uint numeroEnemigos;

    private bool comenzarNuevoNivel;

    private float timerSiguienteNivel = 3f;

    private string[] niveles = {"Nivel1", "Final" };

    private int nivelActual = 1;

    private int score = 0;
    private Text scoreText;
    private Text vidas;
    private int numeroVidas = 3;

    private void Awake()
    {
        instance = this;

        scoreText = GameObject.Find("ScoreText").GetComponent<Text>();
        vidas = GameObject.Find("Vida").GetComponent<Text>();
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        

        if (comenzarNuevoNivel)
        {
            if(timerSiguienteNivel <= 0)
            {
                // nivelActual is 1-based. Starting at 1, it becomes 2 and loads niveles[1], which
                // is Final; a further increment to 3 exceeds the array and only logs.
                nivelActual++;

                if(nivelActual <= niveles.Length)
                {
                    SceneManager.LoadSceneAsync(niveles[nivelActual-1]);
                }
                else
                {
                    Debug.Log("Game Over");
                }
                
                timerSiguienteNivel = 3f;
                comenzarNuevoNivel = false;
            }
            else
            {
                timerSiguienteNivel -= Time.deltaTime;
            }
        }
    }

    public void ResetearNivel()
    {
        var balas = FindObjectsOfType<BalaMain>();

        foreach(var bala in balas)
        {
            Destroy(bala.gameObject);
        }

        numeroEnemigos = 0;
        score = 0;

        // Adding zero refreshes the score text to show 0.
        AgregarScore(score);
        SceneManager.LoadScene("GameOver");
    }

    public void CambiarNivel()
    {
        comenzarNuevoNivel = true;
    }

    public void AgregarEnemigo()
    {
        numeroEnemigos++;
    }

    public void QuitarEnemigo()
    {
        numeroEnemigos--;
        // The count reaches zero when the last registered Destructible falls off screen, is shot
        // down or collides with the ship.
        if(numeroEnemigos == 0)
        {
            comenzarNuevoNivel = true;
        }
        
    }

    public void AgregarScore(int cantidadPuntos)
    {
        score += cantidadPuntos;
        scoreText.text = score.ToString();
    }

    public void QuitarVida(int hits)
    {
        // The ship passes its remaining hits, so the display shows that count directly rather than
        // a decrement.
        numeroVidas = hits;
        vidas.text = numeroVidas.ToString();
    }
}
