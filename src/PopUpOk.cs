using UnityEngine;

/// <summary>
/// A popup with one OK button; OK closes it and runs the action given to show once.
/// </summary>
public class PopUpOk : MonoBehaviour
{
    private System.Action _okAction;

    public void show(System.Action tOkAction)
    {
        _okAction = tOkAction;
        this.gameObject.SetActive(true);
    }

    public void onClickedOk()
    {
        AudioOnly.play("Button");

        this.gameObject.SetActive(false);

        System.Action tOkAction = _okAction;
        _okAction = null;
        if (tOkAction != null)
        {
            tOkAction();
        }
    }
}
