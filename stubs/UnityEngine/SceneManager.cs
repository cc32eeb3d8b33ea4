// Sustituto de Unity, no es Unity (véase UnityEngine.cs).
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    public static Scene GetActiveScene() => new Scene { name = Motor.escenaActiva };
    public static void LoadScene(string escena) => Motor.escenaPendiente = escena;
    /// <summary>
    /// Returns nothing here; Unity's returns an AsyncOperation.
    /// </summary>
    public static void LoadSceneAsync(string escena) => LoadScene(escena);
}
