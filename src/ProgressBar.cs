/*
 * Eases a UI Image's fill toward a progress value kept on a 0 to 100 scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public int maxValue;
    public Image fill;

    #region Variables

    private float lerpSpeed;
    private float actualProgress;
    private GameController gameController;
    #endregion

    private void Start()
    {
        fill.fillAmount = 0;
    }

    private void Update()
    {
        lerpSpeed = 3f * Time.deltaTime;

        // Each frame closes 3 × deltaTime of the remaining gap, about 5% at 60 fps, so a progress
        // of 50 eases toward a fill of 0.5.
        fill.fillAmount = Mathf.Lerp(fill.fillAmount, actualProgress/100, lerpSpeed);
    }

    public void AddProgress(int targetProgress)
    {
        actualProgress += targetProgress;
    }

    public void SetProgress(float targetProgress)
    {
        actualProgress = targetProgress;
        fill.fillAmount = Mathf.Lerp(fill.fillAmount, actualProgress / 100, lerpSpeed);
    }
}
