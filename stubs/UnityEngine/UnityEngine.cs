// Sustituto del motor Unity, no es Unity: lo que llaman los scripts, y lo poco con que el anfitrión
// (ejemplo/ y las pruebas) hace la parte de Unity: crear objetos, Motor (escenas, cuadros), Input.Mantener.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new Vector2(0, 0);
    public static Vector2 right => new Vector2(1, 0);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
    public static implicit operator Vector3(Vector2 v) => new Vector3 { x = v.x, y = v.y };
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    /// <summary>
    /// Holds only x and y, unlike Unity's Vector3, which also has z.
    /// </summary>
    public float x, y;
    public Vector3 normalized => new Vector2(x, y) * (x == 0 && y == 0 ? 0 : 1 / MathF.Sqrt(x * x + y * y));
}

// Solo el giro sobre z, el único eje que gira un juego 2D.
public struct Quaternion
{
    private float grados;
    public static Quaternion identity => new Quaternion();
    /// <summary>
    /// Keeps only the z angle and ignores x and y, unlike Unity, which combines all three.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { grados = z };
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var (s, c) = MathF.SinCos(q.grados * MathF.PI / 180);
        return new Vector3 { x = v.x * c - v.y * s, y = v.x * s + v.y * c };
    }
}

public static class Mathf
{
    public static float Sin(float f) => MathF.Sin(f);
    public static float Sqrt(float f) => MathF.Sqrt(f);
}

public static class Time
{
    /// <summary>
    /// deltaTime stays the frame's dt even inside FixedUpdate, unlike Unity, where it reads
    /// fixedDeltaTime there. With dt 1/60, a FixedUpdate that multiplies by deltaTime moves 1/60 of
    /// its speed per 0.02 s step.
    /// </summary>
    public static float deltaTime, fixedDeltaTime = 0.02f;
}

public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D, Z, I }

public static class Input
{
    internal static HashSet<KeyCode> sostenidas = new(), pulsadas = new();
    public static bool GetKey(KeyCode tecla) => sostenidas.Contains(tecla);
    public static bool GetKeyDown(KeyCode tecla) => pulsadas.Contains(tecla);

    // Anfitrión: mantiene estas teclas y suelta las demás; las nuevas quedan pulsadas en el cuadro siguiente.
    public static void Mantener(params KeyCode[] teclas)
    {
        pulsadas = new(teclas.Except(sostenidas));
        sostenidas = new(teclas);
    }
}

public static class Debug
{
    public static void Log(object mensaje) => Console.Error.WriteLine(mensaje);
}

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original) =>
        Instantiate(original, original.transform.position, original.transform.localRotation);

    public static GameObject Instantiate(GameObject original, Vector3 posicion, Quaternion rotacion)
    {
        var copia = original.Copiar(null);
        copia.transform.position = posicion;
        copia.transform.localRotation = rotacion;
        Motor.Despertar();
        return copia;
    }

    public static void Destroy(GameObject obj, float segundos = 0) => Motor.destrucciones.Add((obj, Motor.tiempo + segundos));
    public static T[] FindObjectsOfType<T>() => Motor.Activos().SelectMany(o => o.componentes.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    public Transform transform;
    public bool activeSelf { get; private set; } = true;
    internal List<Component> componentes = new();
    internal bool enEscena, destruido;

    // Anfitrión: un objeto de la escena, hijo de padre si lo hay, o un prefab (fuera de la escena).
    public GameObject(string nombre, GameObject padre = null, bool prefab = false)
    {
        name = nombre;
        enEscena = padre?.enEscena ?? !prefab;
        transform = AddComponent<Transform>();
        transform.padre = padre?.transform;
        padre?.transform.hijos.Add(transform);
        if (enEscena)
        {
            Motor.objetos.Add(this);
        }
    }

    public T AddComponent<T>() where T : Component, new() => (T)Agregar(new T());

    private Component Agregar(Component c)
    {
        c.gameObject = this;
        componentes.Add(c);
        if (enEscena && c is MonoBehaviour)
        {
            Motor.porDespertar.Add(c);
        }
        return c;
    }

    public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault();
    public void SetActive(bool valor) => activeSelf = valor;
    public static GameObject Find(string nombre) => Motor.Activos().FirstOrDefault(o => o.name == nombre);

    internal bool activo => activeSelf && !destruido && transform.padre?.gameObject.activo != false;
    internal IEnumerable<GameObject> Arbol() => transform.hijos.SelectMany(h => h.gameObject.Arbol()).Prepend(this);

    // Copia el objeto, sus hijos y cada componente con sus campos.
    internal GameObject Copiar(GameObject padre)
    {
        var copia = new GameObject(padre == null ? name + "(Clone)" : name, padre) { activeSelf = activeSelf };
        copia.transform.localPosition = transform.localPosition;
        copia.transform.localRotation = transform.localRotation;
        componentes.Where(c => c is not Transform).ToList().ForEach(c => copia.Agregar(c.Copia()));
        transform.hijos.ForEach(h => h.gameObject.Copiar(copia));
        return copia;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    /// <summary>
    /// Scripts with enabled false still get Update and FixedUpdate, unlike Unity, which skips them
    /// for disabled scripts.
    /// </summary>
    public bool enabled = true;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponentsInChildren<T>() =>
        gameObject.Arbol().Where(o => o.activo).SelectMany(o => o.componentes.OfType<T>()).ToArray();

    /// <summary>
    /// A shallow copy: a field that points into the original object or its children still points
    /// there in the copy, unlike Unity's Instantiate, which redirects it to the matching copied
    /// object.
    /// </summary>
    internal Component Copia() => (Component)MemberwiseClone();

    // Un mensaje por nombre, sea cual sea el acceso del método.
    internal void Enviar(string mensaje, params object[] argumentos) =>
        GetType().GetMethod(mensaje, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, argumentos, null);
}

public class Transform : Component
{
    internal Transform padre;
    internal List<Transform> hijos = new();
    public Vector2 localPosition;
    public Quaternion localRotation;

    /// <summary>
    /// Adds the parent's position but ignores its rotation, unlike Unity, where a turned parent
    /// turns its children's offsets.
    /// </summary>
    public Vector3 position
    {
        get => localPosition + (padre?.position ?? default);
        set => localPosition = new Vector2(value.x - (padre?.position.x ?? 0), value.y - (padre?.position.y ?? 0));
    }

    /// <summary>
    /// Only a direct child with exactly that name, unlike Unity, which also takes paths such as
    /// a/b.
    /// </summary>
    public Transform Find(string nombre) => hijos.FirstOrDefault(h => h.gameObject.name == nombre);
}

public class MonoBehaviour : Component { }
public class SpriteRenderer : Component { }

// Una caja de su tamaño centrada en su objeto.
public class Collider2D : Component
{
    public Vector2 size = new Vector2(1, 1);
}

// Anfitrión: un clip de `duracion` segundos que, al terminar, envía `evento` a los scripts de su objeto.
public class Animator : MonoBehaviour
{
    public float duracion;
    public string evento;
    private float tiempo;

    private void Update()
    {
        tiempo += Time.deltaTime;
        if (tiempo >= duracion)
        {
            tiempo = 0;
            Motor.Avisar(gameObject, evento);
        }
    }
}

// Anfitrión: lo que Unity hace por el juego, cargar escenas y correr cuadros.
public static class Motor
{
    internal static List<GameObject> objetos = new();
    internal static List<Component> porDespertar = new(), porIniciar = new();
    internal static List<(GameObject obj, double cuando)> destrucciones = new();
    internal static double tiempo;
    internal static string escenaActiva, escenaPendiente;
    private static float acumulado;
    private static HashSet<(Collider2D, Collider2D)> contactos = new();
    private static Dictionary<string, Action> escenas = new();

    public static void Registrar(string escena, Action construir) => escenas[escena] = construir;

    public static void Cargar(string escena)
    {
        objetos.ForEach(o => o.destruido = true);
        objetos.Clear();
        porDespertar.Clear();
        porIniciar.Clear();
        destrucciones.Clear();
        contactos.Clear();
        acumulado = 0;
        escenaActiva = escena;
        escenaPendiente = null;
        escenas[escena]();
        Despertar();
    }

    public static void Cuadro(float dt)
    {
        Time.deltaTime = dt;
        tiempo += dt;
        for (acumulado += dt; acumulado >= Time.fixedDeltaTime; acumulado -= Time.fixedDeltaTime)
        {
            Todos("FixedUpdate");
            Contactos();
        }
        Todos("Update");
        foreach (var d in destrucciones.Where(d => d.cuando <= tiempo).ToList())
        {
            destrucciones.Remove(d);
            d.obj.Arbol().ToList().ForEach(o => { o.destruido = true; objetos.Remove(o); });
            d.obj.transform.padre?.hijos.Remove(d.obj.transform);
        }
        if (escenaPendiente != null)
        {
            Cargar(escenaPendiente);
        }
        Input.pulsadas.Clear();
    }

    internal static IEnumerable<GameObject> Activos() => objetos.Where(o => o.activo);

    // Awake a los scripts nuevos de objetos activos; su Start llega antes de su primer paso (Todos).
    internal static void Despertar() => Pasar(porDespertar, "Awake", porIniciar);

    private static void Pasar(List<Component> pendientes, string mensaje, List<Component> despues = null)
    {
        foreach (var c in pendientes.Where(c => c.gameObject.activo).ToList())
        {
            if (pendientes.Remove(c))
            {
                despues?.Add(c);
                c.Enviar(mensaje);
            }
        }
    }

    private static void Todos(string mensaje)
    {
        Despertar();
        Pasar(porIniciar, "Start");
        Activos().ToList().ForEach(o => Avisar(o, mensaje));
    }

    // El mensaje a cada script del objeto, mientras siga activo.
    internal static void Avisar(GameObject o, string mensaje, params object[] argumentos)
    {
        foreach (var c in o.componentes.OfType<MonoBehaviour>().ToList())
        {
            if (o.activo)
            {
                c.Enviar(mensaje, argumentos);
            }
        }
    }

    // Tras cada paso fijo: OnTriggerEnter2D a los scripts de cada par de cajas que empiezan a tocarse.
    private static void Contactos()
    {
        var cajas = Activos().SelectMany(o => o.componentes.OfType<Collider2D>()).Where(c => c.enabled).ToList();
        var ahora = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < cajas.Count; i++)
        {
            for (int j = i + 1; j < cajas.Count; j++)
            {
                Vector2 a = cajas[i].transform.position, b = cajas[j].transform.position;
                if (Math.Abs(a.x - b.x) * 2 < cajas[i].size.x + cajas[j].size.x
                    && Math.Abs(a.y - b.y) * 2 < cajas[i].size.y + cajas[j].size.y)
                {
                    ahora.Add((cajas[i], cajas[j]));
                }
            }
        }
        foreach (var (a, b) in ahora.Except(contactos).ToList())
        {
            Avisar(a.gameObject, "OnTriggerEnter2D", b);
            Avisar(b.gameObject, "OnTriggerEnter2D", a);
        }
        contactos = ahora;
    }
}
