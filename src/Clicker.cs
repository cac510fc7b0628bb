/*
 * A fill meter that rises by each Click amount, drains over time, and fires OnWin once it goes
 * above maxFill.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Clicker : MonoBehaviour
{
    [SerializeField] private Image fillImage;
    [SerializeField] private float maxFill; // колличество клавиш для открытия
    [SerializeField] private float fillDownSpeed;
    [SerializeField] private float fill; // колличество нажатых клавиш

    [SerializeField] private UnityEvent OnWin;
    private void Update()
    {
        // Drains fillDownSpeed per second, so a speed of 2 removes 2 after one second; a value
        // pushed below zero is reset to 0 on the next frame.
        fill = fill > 0 ? fill - Time.deltaTime * fillDownSpeed : 0;
        fillImage.fillAmount = fill / maxFill;
    }

    public void Click(float add)
    {
        fill += add;
        // The test is strictly greater, so reaching exactly maxFill does not win, and every
        // further click above it fires OnWin again.
        if (fill > maxFill)
        {
            OnWin.Invoke();
        }
    }
}
