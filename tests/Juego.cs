/*
 * Loads scenes built by Escenas, drives them in frames of 0.02 s and checks results through active
 * objects, texts and the scene name. A 0.02 s frame equals Time.fixedDeltaTime, so each frame runs
 * exactly one FixedUpdate and contact check before Update, and N frames give exact positions.
 * Motor, Input and Time are shared statics, so tests run one at a time. Each test begins by
 * loading a scene, which empties the last one.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Cada trabajo del juego por sus scripts, juntados como los juntan las escenas de ejemplo/, cuadro a cuadro.
public class Juego
{
    static Juego() => Escenas.Registrar();

    /// <summary>
    /// Rounding keeps a float quotient just under a whole number from losing a frame: 0.5 s gives
    /// 25 frames, 1.4 s gives 70. Keys are released afterwards, so the same keys in the next call
    /// count as newly pressed.
    /// </summary>
    private static void Jugar(float segundos, params KeyCode[] teclas)
    {
        Input.Mantener(teclas);
        for (int i = (int)MathF.Round(segundos / 0.02f); i > 0; i--)
        {
            Motor.Cuadro(0.02f);
        }
        Input.Mantener();
    }

    // Nivel1 con solo estos enemigos y power-ups.
    private static void Nivel1(params string[] quedan)
    {
        Motor.Cargar("Nivel1");
        foreach (var nombre in new[] { "Enemigo1", "Enemigo2", "Jefe", "PowerUpDoble", "PowerUpTriple" }.Except(quedan))
        {
            O(nombre).SetActive(false);
        }
    }

    private static GameObject O(string nombre) => GameObject.Find(nombre);
    private static string Texto(string nombre) => O(nombre).GetComponent<Text>().text;
    private static string Escena() => SceneManager.GetActiveScene().name;
    private static BalaMain[] Balas() => MonoBehaviour.FindObjectsOfType<BalaMain>();

    /// <summary>
    /// One frame with Z newly pressed; returns the net change in BalaMain scripts.
    /// </summary>
    private static int Disparar()
    {
        int antes = Balas().Length;
        Jugar(0.02f, KeyCode.Z);
        return Balas().Length - antes;
    }

    /// <summary>
    /// Each key moves 2 units in 0.5 s, a diagonal pair moves 2 in total, and the long holds stop
    /// at (16.75, 9) and (0.25, 1).
    /// </summary>
    [Fact]
    public void Vuelo()
    {
        Nivel1();
        var nave = O("Nave").transform;
        foreach (var (tecla, dx, dy) in new[] { (KeyCode.UpArrow, 0, 2), (KeyCode.W, 0, 2), (KeyCode.DownArrow, 0, -2),
            (KeyCode.S, 0, -2), (KeyCode.LeftArrow, -2, 0), (KeyCode.A, -2, 0), (KeyCode.RightArrow, 2, 0), (KeyCode.D, 2, 0) })
        {
            Vector2 antes = nave.position;
            Jugar(0.5f, tecla);
            Jugar(0.02f); // lo leído en Update mueve en el paso fijo siguiente
            Assert.Equal(antes.x + dx, nave.position.x, 3);
            Assert.Equal(antes.y + dy, nave.position.y, 3);
        }
        Jugar(0.5f, KeyCode.UpArrow, KeyCode.RightArrow);
        Jugar(0.02f);
        Assert.Equal(2, MathF.Sqrt(MathF.Pow(nave.position.x - 8.5f, 2) + MathF.Pow(nave.position.y - 2, 2)), 3);
        Jugar(5, KeyCode.W, KeyCode.D);
        Assert.Equal((16.75f, 9f), (nave.position.x, nave.position.y));
        Jugar(7, KeyCode.S, KeyCode.A);
        Assert.Equal((0.25f, 1f), (nave.position.x, nave.position.y));
    }

    [Fact]
    public void Disparo()
    {
        Nivel1();
        Jugar(0.02f);
        Jugar(0.5f, KeyCode.Z);
        var bala = Assert.Single(Balas()).transform;
        Assert.NotNull(O("SonidoDisparo(Clone)"));
        Assert.Equal(8.5f, bala.position.x, 3);
        Assert.InRange(bala.position.y, 6, 7);
        Jugar(0.1f, KeyCode.I);
        Assert.Equal(6, Balas().Length);
        Jugar(2.5f);
        Assert.Equal(5, Balas().Length);
    }

    /// <summary>
    /// The doble sits 1 above the ship and the triple's copy 4 above it. So after 1 s Disparar
    /// fires 2 bullets, and after another second, with the copy gone too, it fires 3.
    /// </summary>
    [Fact]
    public void PowerUps()
    {
        Nivel1("PowerUpDoble", "PowerUpTriple");
        var triple = O("PowerUpTriple");
        MonoBehaviour.Instantiate(triple, new Vector2(8.5f, 6), Quaternion.identity);
        triple.transform.position = new Vector2(1, -1.5f);
        O("PowerUpDoble").transform.position = new Vector2(8.5f, 3);
        Jugar(1);
        Assert.Null(O("PowerUpDoble"));
        Assert.Null(O("PowerUpTriple"));
        Assert.NotNull(O("SonidoPowerUp(Clone)"));
        Assert.Equal(2, Disparar());
        Jugar(1);
        Assert.Null(O("PowerUpTriple(Clone)"));
        Assert.Equal(3, Disparar());
    }

    /// <summary>
    /// With the ship inactive, Enemigo1 falls from y 11 to 8 in 3 s and fires first between 3 and
    /// 4.4 s. It is gone after 10 more seconds, and Final loads within 1.5 s.
    /// </summary>
    [Fact]
    public void Enemigos()
    {
        Nivel1("Enemigo1");
        O("Nave").SetActive(false);
        Jugar(3);
        Assert.Equal(8, O("Enemigo1").transform.position.y, 3);
        Assert.Empty(Balas());
        Jugar(1.4f);
        var bala = Assert.Single(Balas()).transform.position;
        Assert.Equal(4, bala.x, 3);
        Assert.InRange(bala.y, 2, 3);
        Jugar(0.4f);
        Assert.Equal(2, Balas().Length);
        Jugar(10);
        Assert.Null(O("Enemigo1"));
        Assert.Equal("Nivel1", Escena());
        Jugar(1.5f);
        Assert.Equal("Final", Escena());
    }

    /// <summary>
    /// Enemigo2 is at y 7 after 5 s with x = 12 + 2·sin(0.5·y). Jefe, from y 14, is between 5 and
    /// 5.3 at 11 s and then rises.
    /// </summary>
    [Fact]
    public void EnemigosEnOndaYJefe()
    {
        Nivel1("Enemigo2", "Jefe");
        O("Nave").SetActive(false);
        Jugar(5);
        var onda = O("Enemigo2").transform.position;
        Assert.Equal(7, onda.y, 3);
        Assert.Equal(12 + 2 * MathF.Sin(onda.y * 0.5f), onda.x, 3);
        Assert.NotNull(O("SonidoPicho(Clone)"));
        Jugar(6);
        var jefe = O("Jefe").transform;
        var y = jefe.position.y;
        Assert.InRange(y, 5, 5.3f);
        Jugar(1);
        Assert.True(jefe.position.y > y);
    }

    /// <summary>
    /// Two hits: the first leaves hits 1 and score 0. The second removes Enemigo1 for 100 points
    /// with an explosion and a death sound, and Final follows within 3.1 s.
    /// </summary>
    [Fact]
    public void Derribo()
    {
        Nivel1("Enemigo1");
        var enemigo = O("Enemigo1").GetComponent<Destructible>();
        enemigo.transform.position = new Vector2(8.5f, 6);
        Jugar(0.02f);
        Disparar();
        Jugar(0.4f);
        Assert.Equal((1, 0, "0"), (enemigo.hits, Balas().Length, Texto("ScoreText")));
        Disparar();
        Jugar(0.4f);
        Assert.Null(O("Enemigo1"));
        Assert.Equal("100", Texto("ScoreText"));
        Assert.NotNull(O("Explosion(Clone)"));
        Assert.NotNull(O("SonidoMuerte(Clone)"));
        Jugar(3.1f);
        Assert.Equal("Final", Escena());
    }

    /// <summary>
    /// Neither the ship's own bullet, starting inside it, nor the enemy's, fired from inside the
    /// enemy, harms its shooter, and Enemigo1 at y 12 keeps its 2 hits.
    /// </summary>
    [Fact]
    public void GolpesSoloAEnemigosDespiertosYDelOtroBando()
    {
        Nivel1("Enemigo1");
        var enemigo = O("Enemigo1").GetComponent<Destructible>();
        enemigo.transform.position = new Vector2(8.5f, 12);
        Jugar(0.02f);
        Disparar(); // la bala de la nave nace dentro de la nave
        Jugar(1.5f);
        Assert.Single(Balas());
        Assert.Equal(2, enemigo.hits);
        Assert.Equal("3", Texto("Vida"));
        enemigo.transform.position = new Vector2(4, 6);
        Jugar(2.5f); // dispara su bala desde dentro de sí
        Assert.NotEmpty(Balas());
        Assert.Equal(2, enemigo.hits);
    }

    /// <summary>
    /// From 3 lives: a bullet copy on the ship costs one, returns x to 8.5 and starts the sprite
    /// blinking, and a second during the blink costs nothing. Jefe's touch then costs one and
    /// removes Jefe. The last bullet loads GameOver, where the Text kept from Nivel1 reads 0.
    /// </summary>
    [Fact]
    public void GolpesALaNave()
    {
        Nivel1("Enemigo1", "Jefe");
        var nave = O("Nave").transform;
        var sprite = nave.Find("Sprite").GetComponent<SpriteRenderer>();
        var balaEnemiga = O("Jefe").transform.Find("Arma").GetComponent<Disparador>().balaMain.gameObject;
        var score = O("ScoreText").GetComponent<Text>();
        var enemigo = O("Enemigo1").GetComponent<Destructible>();
        enemigo.hits = 1;
        enemigo.transform.position = new Vector2(8.5f, 4);
        Jugar(0.02f);
        Disparar();
        Jugar(0.3f, KeyCode.LeftArrow);
        Assert.Equal("100", score.text);

        MonoBehaviour.Instantiate(balaEnemiga, nave.position, Quaternion.identity);
        Jugar(0.02f);
        Assert.Equal(("2", 8.5f), (Texto("Vida"), nave.position.x));
        Assert.NotNull(O("Explosion(Clone)"));
        Assert.Null(O("BalaEnemiga(Clone)"));
        var visible = sprite.enabled;
        Jugar(0.02f);
        Assert.NotEqual(visible, sprite.enabled);
        MonoBehaviour.Instantiate(balaEnemiga, nave.position, Quaternion.identity);
        Jugar(0.6f);
        Assert.Equal("2", Texto("Vida"));
        Assert.True(sprite.enabled);

        O("Jefe").transform.position = nave.position;
        Jugar(0.02f);
        Assert.Equal("1", Texto("Vida"));
        Assert.Null(O("Jefe"));
        Jugar(2);
        MonoBehaviour.Instantiate(balaEnemiga, nave.position, Quaternion.identity);
        Jugar(0.02f);
        Assert.Equal(("GameOver", "0"), (Escena(), score.text));
    }

    /// <summary>
    /// Jefe is the last active enemy, so its touch after the blink ends the level: 2 lives and
    /// Nivel1 before it, 1 life and Final within 3.1 s after.
    /// </summary>
    [Fact]
    public void UltimoEnemigoQueChocaCierraElNivel()
    {
        Nivel1("Enemigo1", "Jefe");
        var nave = O("Nave").transform;
        var jefe = O("Jefe").transform;
        O("Enemigo1").transform.position = nave.position;
        Jugar(0.1f);
        jefe.position = nave.position; // pasa mientras la nave parpadea: ni se destruye ni se descuenta
        Jugar(0.1f);
        jefe.position = new Vector2(4, 6);
        Jugar(3.2f);
        Assert.Equal(("2", "Nivel1"), (Texto("Vida"), Escena()));
        jefe.position = nave.position;
        Jugar(0.02f);
        Assert.Equal("1", Texto("Vida"));
        Jugar(3.1f);
        Assert.Equal("Final", Escena());
    }

    [Fact]
    public void CambiarNivel()
    {
        Nivel1();
        Nivel.instance.CambiarNivel();
        Jugar(2.9f);
        Assert.Equal("Nivel1", Escena());
        Jugar(0.2f);
        Assert.Equal("Final", Escena());
    }

    /// <summary>
    /// GameOver turns into CutScene after about 15 s and Final into Menu after about 65 s, while
    /// Nivel1 does not change by itself within 66 s.
    /// </summary>
    [Fact]
    public void BotonesYTiempos()
    {
        Motor.Cargar("Menu");
        MonoBehaviour.FindObjectsOfType<CambiarEscena>()[0].CambiarLaEscena("GameOver");
        Jugar(14.9f);
        Assert.Equal("GameOver", Escena());
        Jugar(0.2f);
        Assert.Equal("CutScene", Escena());
        Motor.Cargar("Final");
        Jugar(64.9f);
        Assert.Equal("Final", Escena());
        Jugar(0.2f);
        Assert.Equal("Menu", Escena());
        Nivel1();
        Jugar(66);
        Assert.Equal("Nivel1", Escena());
    }

    /// <summary>
    /// Z leaves CutScene for Menu within two frames; left alone, CutScene lasts about 38 s.
    /// </summary>
    [Fact]
    public void CutScene()
    {
        Motor.Cargar("CutScene");
        Jugar(0.04f, KeyCode.Z);
        Assert.Equal("Menu", Escena());
        Motor.Cargar("CutScene");
        Jugar(37.9f);
        Assert.Equal("CutScene", Escena());
        Jugar(0.2f);
        Assert.Equal("Menu", Escena());
    }

    [Fact]
    public void Creditos()
    {
        Motor.Cargar("Final");
        Jugar(1);
        Assert.Equal(9.5f, O("Creditos").transform.position.y, 3);
    }

    /// <summary>
    /// A copy of the explosion prefab outlives 0.4 s and is gone by 0.6 s, around its Animator's
    /// 0.5 s.
    /// </summary>
    [Fact]
    public void Explosion()
    {
        Nivel1();
        MonoBehaviour.Instantiate(O("Nave").GetComponent<Nave>().explosion);
        Jugar(0.4f);
        Assert.NotNull(O("Explosion(Clone)"));
        Jugar(0.2f);
        Assert.Null(O("Explosion(Clone)"));
    }

    /// <summary>
    /// Contra, with a box, is gone within 1 s. Libre, with none, moves from (1, 1) to about (1, 3)
    /// in 1 s and is destroyed between 2.9 and 3.1 s.
    /// </summary>
    [Fact]
    public void BalaAtravezar()
    {
        Nivel1("Enemigo1");
        O("Enemigo1").transform.position = new Vector2(6, 6.5f);
        Escenas.Objeto<BalaAtravezar>("Contra", 4, 6).gameObject.AddComponent<Collider2D>();
        var libre = Escenas.Objeto<BalaAtravezar>("Libre", 1, 1);
        libre.direccion = new Vector2(0, 1);
        Jugar(1);
        Assert.Null(O("Contra"));
        Assert.Equal(1, libre.transform.position.x, 3);
        Assert.InRange(libre.transform.position.y, 2.9f, 3);
        Jugar(1.9f);
        Assert.NotNull(O("Libre"));
        Jugar(0.2f);
        Assert.Null(O("Libre"));
    }
}
