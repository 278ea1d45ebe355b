/*
 * Exposes a UI Slider, which HUDController moves toward its target percent.
 */
using UnityEngine;
using UnityEngine.UI;

public class L1ProgressBar : MonoBehaviour
{
    public Slider slider;
}
