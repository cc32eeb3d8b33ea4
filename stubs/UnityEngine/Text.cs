// Sustituto de Unity, no es Unity (véase UnityEngine.cs).
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}
