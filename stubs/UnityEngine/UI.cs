// Stand-in for the Unity engine's UI slider: only the members that the scripts in src/ use.
namespace UnityEngine.UI;

public class Slider : Component
{
    public float maxValue;
    public float value;
}
