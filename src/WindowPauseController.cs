using UnityEngine;

/// <summary>
/// The fight's pause window with the top panel; closing it resumes the fight.
/// </summary>
public class WindowPauseController : MonoBehaviour
{
    [Tooltip("Кнопки окна, кроме закрытия")]
    public GameObject[] buttons;

    System.Action onClose;

    public static void Show(System.Action onClose)
    {
        WindowPauseController window = Resources.FindObjectsOfTypeAll<WindowPauseController>()[0];
        window.onClose = onClose;
        window.gameObject.SetActive(true);
        Dordevel.TopPanel.Show();
    }

    /// <summary>The close button's action.</summary>
    public void Close()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1f;
        if (onClose != null)
            onClose();
    }

    public void HideButtons()
    {
        foreach (GameObject b in buttons)
            b.SetActive(false);
    }

    public void ShowButtons()
    {
        foreach (GameObject b in buttons)
            b.SetActive(true);
    }
}
