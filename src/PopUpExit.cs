/*
 * Asks before quitting: show makes the object visible; OK plays the button sound then calls
 * Application.Quit, Cancel plays it and hides the object again.
 */
using UnityEngine;

public class PopUpExit : MonoBehaviour
{
    public void show()
    {
        this.gameObject.SetActive(true);
    }

    public void onClickedOk()
    {
        AudioOnly.play("Button");

        Application.Quit();
    }

    public void onClickedCancel()
    {
        AudioOnly.play("Button");

        this.gameObject.SetActive(false);
    }
}
