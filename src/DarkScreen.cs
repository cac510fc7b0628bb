using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen image that fades in to black over fadeTime seconds, then raises OnFadeIn.
/// </summary>
public class DarkScreen : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private float fadeTime = 1f;

    public event Action OnFadeIn;

    public void FadeIn()
    {
        StartCoroutine(FadingIn());
    }

    private IEnumerator FadingIn()
    {
        for (float time = 0f; time < fadeTime; time += Time.deltaTime)
        {
            image.color = new Color(0, 0, 0, time / fadeTime);
            yield return null;
        }
        image.color = Color.black;
        OnFadeIn?.Invoke();
    }
}
