/*
 * Draws one stage button as hidden, locked or open, setting its number label, sprites, text
 * colours and star row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BrateLin;

public class StageCellInCell : MonoBehaviour {

    public Button uButton;
    public Text uStageNo;
    public Text uStageText;

    public List<Image> uStars;

    public void setCellInCell(int tStageNo, bool tIsOpen, int tMaxStar = 0, int tStar = 0)
    {
        // Stage numbers of zero or below hide the whole button; StageCell passes -1 for empty
        // slots.
        this.gameObject.SetActive(tStageNo > 0);
        // Zero-padded to three digits, so stage 7 shows as 007.
        uStageNo.text = tStageNo.ToString("000");
        uButton.interactable = tIsOpen;
        if (tIsOpen == true)
        {
            uButton.image.sprite = ResourcesCache.Sprite.loadSprite("stageOpen");
            uButton.image.color = Color.white;
            uStageNo.color = Color.white;
            uStageText.color = Color.white;

            if (tMaxStar > 0)
            {
                // Shows the first tMaxStar of three star images and fills the first tStar of them;
                // with tMaxStar 2 and tStar 1, star one is full, star two is empty and star three
                // is hidden. uStars needs at least three entries here.
                for (int i = 0; i < 3; ++i)
                {
                    uStars[i].gameObject.SetActive(tMaxStar > i);
                    if (tStar > i)
                    {
                        uStars[i].sprite = ResourcesCache.Sprite.loadSprite("inGameStarFull");
                    }
                    else
                    {
                        uStars[i].sprite = ResourcesCache.Sprite.loadSprite("inGameStarEmpty");
                    }
                }
            }
            else
            {
                foreach (Image tStarImage in uStars)
                {
                    tStarImage.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            uButton.image.sprite = ResourcesCache.Sprite.loadSprite("stageClose");
            // Locked stages are drawn at quarter opacity and carry no stars.
            uButton.image.color = new Color(1, 1, 1, 0.25f);
            uStageNo.color = new Color(1, 1, 1, 0.25f);
            uStageText.color = new Color(1, 1, 1, 0.25f);

            foreach (Image tStarImage in uStars)
            {
                tStarImage.gameObject.SetActive(false);
            }
        }
    }
}
