// El arranque: hace la parte de Unity. Carga Menu y, línea a línea de la entrada, juega cuadros de 1/60 s:
// "N TECLA..." mantiene esas teclas N cuadros, "boton ESCENA" hace lo que un botón del menú.
// Tras cada línea escribe lo que muestra la pantalla.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Registers the scene builders from Escenas with Motor, loads Menu and turns each input line into
// whole frames of 1/60 s. After every non-blank line the game is read back only through active
// objects, by the names Escenas gives (Nave, ScoreText, Vida) and by script type, so prefabs and
// deactivated objects never show. Each load rebuilds its scene from nothing.
Escenas.Registrar();
Motor.Cargar("Menu");
for (string linea; (linea = Console.ReadLine()) != null;)
{
    var partes = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A blank line splits into nothing and is skipped with no frame and no output.
    if (partes.Length == 0)
    {
        continue;
    }
    if (partes[0] == "boton")
    {
        // Takes the first CambiarEscena among active objects, or none. One frame follows in either
        // case, and a scene requested through SceneManager only loads at the end of a frame.
        MonoBehaviour.FindObjectsOfType<CambiarEscena>().FirstOrDefault()?.CambiarLaEscena(partes[1]);
        Motor.Cuadro(1 / 60f);
    }
    else
    {
        // An unknown key name makes Enum.Parse throw. For "30 Z UpArrow" both keys are held for 30
        // frames (0.5 s), and GetKeyDown sees them only in the first, as each frame clears the
        // pressed set.
        Input.Mantener(partes.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
        for (int i = int.Parse(partes[0]); i > 0; i--)
        {
            Motor.Cuadro(1 / 60f);
        }
        Input.Mantener();
    }
    var nave = GameObject.Find("Nave")?.transform.position;
    // With the values Escenas sets, Nivel1 reads "Nivel1 | puntos 0 | vidas 3 | nave (8.50, 2.00)
    // | enemigos 3 | balas 0"; the bullet prefabs are outside the scene and are not counted.
    Console.WriteLine($"{SceneManager.GetActiveScene().name} | puntos {Texto("ScoreText")} | vidas {Texto("Vida")}"
        + $" | nave {(nave is Vector3 p ? $"({p.x:0.00}, {p.y:0.00})" : "-")}"
        + $" | enemigos {MonoBehaviour.FindObjectsOfType<Destructible>().Length} | balas {MonoBehaviour.FindObjectsOfType<BalaMain>().Length}");
}

static string Texto(string nombre) => GameObject.Find(nombre)?.GetComponent<Text>().text ?? "-";

// Las escenas que los scripts cargan por nombre, con lo mínimo para que corran sus scripts: sin arte, y los
// sonidos son prefabs vacíos.
public static class Escenas
{
    public static void Registrar()
    {
        Motor.Registrar("Menu", () => Objeto<CambiarEscena>("CambiarEscena"));
        Motor.Registrar("GameOver", () => Objeto<CambiarEscena>("CambiarEscena"));
        Motor.Registrar("CutScene", () => Objeto<Skip>("Skip"));
        Motor.Registrar("Nivel1", Nivel1);
        Motor.Registrar("Final", () =>
        {
            var creditos = Objeto<Text>("Creditos", 8.5f, 10);
            creditos.text = "Gracias por jugar";
            creditos.gameObject.AddComponent<MoverLetras>().velocidadMov = 0.5f;
            Objeto<Skip>("Skip");
            Objeto<CambiarEscena>("CambiarEscena");
        });
    }

    /// <summary>
    /// The object joins the scene unless it is a prefab or hangs under one. Only then are its
    /// scripts queued for Awake, which runs at the end of Motor.Cargar or at the next frame.
    /// </summary>
    public static T Objeto<T>(string nombre, float x = 0, float y = 0, GameObject padre = null, bool prefab = false)
        where T : Component, new()
    {
        var objeto = new GameObject(nombre, padre, prefab);
        objeto.transform.localPosition = new Vector2(x, y);
        return objeto.AddComponent<T>();
    }

    /// <summary>
    /// Boxes touch when, on each axis, twice the distance between centers is under the sum of their
    /// sizes: a 0.2 × 0.4 bullet and a 1 × 1 enemy touch while their x differs by under 0.6.
    /// </summary>
    private static void Caja(Component c, float ancho, float alto) =>
        c.gameObject.AddComponent<Collider2D>().size = new Vector2(ancho, alto);

    private static GameObject Sonido(string nombre) => new GameObject(nombre, prefab: true);

    private static void Nivel1()
    {
        Objeto<Nivel>("Nivel");
        Objeto<Text>("ScoreText").text = "0";
        Objeto<Text>("Vida").text = "3";
        Objeto<CambiarEscena>("CambiarEscena");

        var bala = Objeto<BalaMain>("Bala", prefab: true);
        bala.speed = 8;
        Caja(bala, 0.2f, 0.4f);
        var balaEnemiga = Objeto<BalaMain>("BalaEnemiga", prefab: true);
        balaEnemiga.speed = 4;
        balaEnemiga.esEnemiga = true;
        Caja(balaEnemiga, 0.2f, 0.4f);
        var explosion = Objeto<ExplosionAnimacion>("Explosion", prefab: true).gameObject.AddComponent<Animator>();
        explosion.duracion = 0.5f;
        explosion.evento = "FinExplosion";
        var muerte = Sonido("SonidoMuerte");

        var nave = Objeto<Nave>("Nave", 8.5f, 2);
        Caja(nave, 1, 1);
        nave.audioDisparo = Sonido("SonidoDisparo");
        nave.audioMuerte = muerte;
        nave.audioPowerUp = Sonido("SonidoPowerUp");
        nave.explosion = explosion.gameObject;
        Objeto<SpriteRenderer>("Sprite", padre: nave.gameObject);
        // One gun has nivelNecesarioPowerUp 0, two have 1 (x ±0.3) and three have 2 (x −0.4, 0,
        // 0.4), all 0.5 above the ship's center.
        foreach (var (nivel, x) in new[] { (0, 0f), (1, -0.3f), (1, 0.3f), (2, -0.4f), (2, 0f), (2, 0.4f) })
        {
            Arma(nave, x, 0.5f, 90, bala).nivelNecesarioPowerUp = nivel;
        }

        foreach (var (nombre, x, y, hits) in new[] { ("Enemigo1", 4f, 11f, 2), ("Enemigo2", 12f, 12f, 2), ("Jefe", 8.5f, 14f, 5) })
        {
            var enemigo = Objeto<Destructible>(nombre, x, y);
            Caja(enemigo, 1, 1);
            enemigo.hits = hits;
            enemigo.boss = nombre == "Jefe";
            enemigo.explosion = explosion.gameObject;
            enemigo.audioMuerte = muerte;
            enemigo.audioPicho = Sonido("SonidoPicho");
            var mover = enemigo.gameObject.AddComponent<MoverArribaAbajo>();
            mover.velocidadMov = 1;
            mover.boss = enemigo.boss;
            if (nombre == "Enemigo2")
            {
                enemigo.gameObject.AddComponent<MoverOnda>();
            }
            var arma = Arma(enemigo, 0, -0.5f, -90, balaEnemiga);
            arma.autoDisparo = true;
            arma.delayDisparo = 0.5f;
            arma.velAtaque = 1.5f;
        }
        foreach (var (nombre, x, y) in new[] { ("PowerUpDoble", 6f, 12f), ("PowerUpTriple", 11f, 16f) })
        {
            var powerUp = Objeto<PowerUp>(nombre, x, y);
            Caja(powerUp, 0.5f, 0.5f);
            powerUp.disparoDoble = nombre == "PowerUpDoble";
            powerUp.disparoTriple = !powerUp.disparoDoble;
            powerUp.gameObject.AddComponent<MoverArribaAbajo>().velocidadMov = 2;
        }
    }

    private static Disparador Arma(Component padre, float x, float y, float grados, BalaMain bala)
    {
        var arma = Objeto<Disparador>("Arma", x, y, padre.gameObject);
        arma.transform.localRotation = Quaternion.Euler(0, 0, grados);
        arma.balaMain = bala;
        return arma;
    }
}
