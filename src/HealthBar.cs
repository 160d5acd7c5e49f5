/*
 * Shows health on a UI Slider, whose range is set once before values arrive.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Slider slider;

    public void SetMaxHealth(int health)
    {
        slider.maxValue = health;
        // The bar starts full, matching health starting at its maximum.
        slider.value = health;
    }

    public void SetHealth(int health)
    {
        slider.value = health;
    }
}
