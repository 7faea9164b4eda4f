// A plain stand-in for the Unity engine, not Unity's code: a UI text.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}
