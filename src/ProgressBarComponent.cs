/*
 * Shows a 0–1 progress value by setting the bar image's width to progressBarWidth times the value,
 * with optional percent text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarComponent : MonoBehaviour
{
    public Image progressBar = null;
    public float progressBarWidth = 0;
    public Text percentText = null;
    void Start()
    {

    }

    public void SetProgress(float progress)
    {
        progressBar.rectTransform.sizeDelta = new Vector2(progressBarWidth * progress, progressBar.rectTransform.sizeDelta.y);
        if (percentText != null)
        {
            // Scales to tenths of a percent and then integer-divides by 10. So 0.4567 gives 456 /
            // 10 = 45, shown as "45%".
            percentText.text = (int)(progress * 1000) / 10 + "%";
        }
    }
}
