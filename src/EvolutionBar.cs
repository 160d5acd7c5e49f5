/*
 * Shows evolution points on a UI Slider, whose range is set once before values arrive.
 */
using UnityEngine;
using UnityEngine.UI;

public class EvolutionBar : MonoBehaviour
{
    public Slider slider;

    public void SetMaxEvolution(int value)
    {
        slider.maxValue = value;
        // The bar starts full until SetEvolution sets the real value.
        slider.value = value;
    }

    public void SetEvolution(int value)
    {
        slider.value = value;
    }
}
