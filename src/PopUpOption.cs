/*
 * Lets the player flip sound and BGM: show writes each current setting from SoundManager into its
 * label as ON or OFF, then makes the popup visible. Each switch button plays the button sound,
 * inverts its setting through SoundManager and hides the popup, so the labels are only rewritten
 * by the next show.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sound and BGM switches; SoundManager keeps the settings in UserData.
/// </summary>
public class PopUpOption : MonoBehaviour
{
    public Text uSoundText;
    public Text uBGMText;

    public void show()
    {
        uSoundText.text = "SOUND : " + (SoundManager.isOnSound() ? "ON" : "OFF");
        uBGMText.text = "BGM : " + (SoundManager.isOnBGM() ? "ON" : "OFF");

        this.gameObject.SetActive(true);
    }

    public void onClickedSound()
    {
        AudioOnly.play("Button");
        SoundManager.setEnableSound(!SoundManager.isOnSound());

        this.gameObject.SetActive(false);
    }

    public void onClickedBGM()
    {
        AudioOnly.play("Button");
        SoundManager.setEnableBGM(!SoundManager.isOnBGM());

        this.gameObject.SetActive(false);
    }

    public void onClickedClose()
    {
        AudioOnly.play("Button");

        this.gameObject.SetActive(false);
    }
}
