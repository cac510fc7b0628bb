/*
 * Loads the scene at build index 0 once the dark screen raises OnFadeIn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [SerializeField] DarkScreen darkScreen;

    public void RestartLevel()
    {
        SceneManager.LoadScene(0);
    }

    private void OnEnable()
    {
        // Pairing this with the removal in OnDisable keeps the handler attached only while the
        // component is enabled.
        darkScreen.OnFadeIn += RestartLevel;
    }

    private void OnDisable()
    {
        darkScreen.OnFadeIn -= RestartLevel;
    }
}
