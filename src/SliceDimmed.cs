/*
 * Darkens the screen around a rectangular hole, using eight black Images placed as a 3x3 grid
 * around tRect with an optional ninth center piece. tRect is read relative to the screen center:
 * each edge piece's extent is measured from ±ScreenSize/2. With tIsFillCenter, the center is
 * dimmed too and all pieces are sized at once. Otherwise the pieces start at zero size and an
 * ActionManager gradation drives a callback. That callback rebuilds the grid around a rect
 * enlarged in proportion to the gradation value.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliceDimmed : MonoBehaviour {
    public Image uLeftTop;
    public Image uCenterTop;
    public Image uRightTop;
    public Image uLeftCenter;
    public Image uCenter;
    public Image uRightCenter;
    public Image uLeftDown;
    public Image uCenterDown;
    public Image uRightDown;
    public ActionManager uActionManager;

    public void show(Rect tRect, bool tIsFillCenter = false, float tAlpha = 0.7f) {
        uLeftTop.color = new Color(0, 0, 0, tAlpha);
        uCenterTop.color = new Color(0, 0, 0, tAlpha);
        uRightTop.color = new Color(0, 0, 0, tAlpha);
        uLeftCenter.color = new Color(0, 0, 0, tAlpha);
        uRightCenter.color = new Color(0, 0, 0, tAlpha);
        uLeftDown.color = new Color(0, 0, 0, tAlpha);
        uCenterDown.color = new Color(0, 0, 0, tAlpha);
        uRightDown.color = new Color(0, 0, 0, tAlpha);

        // Sizes depend on ScreenSizeSetting.ScreenSize, so ScreenSizeSetting's Awake must already
        // have run.
        Vector2 tScreenSize = ScreenSizeSetting.ScreenSize;
        // The side pieces move only along the hole's axis; their other coordinate keeps whatever
        // value it already has.
        uLeftCenter.rectTransform.anchoredPosition = new Vector2(uLeftCenter.rectTransform.anchoredPosition.x, tRect.y + tRect.height * 0.5f);
        uCenterTop.rectTransform.anchoredPosition = new Vector2(tRect.x + tRect.width * 0.5f, uCenterTop.rectTransform.anchoredPosition.y);
        uCenterDown.rectTransform.anchoredPosition = new Vector2(tRect.x + tRect.width * 0.5f, uCenterDown.rectTransform.anchoredPosition.y);
        uRightCenter.rectTransform.anchoredPosition = new Vector2(uRightCenter.rectTransform.anchoredPosition.x, tRect.y + tRect.height * 0.5f);

        // Clearing first stops an animation from an earlier show from overwriting the sizes set
        // below.
        uActionManager.clearAllAction();

        if (tIsFillCenter) {
            uCenter.gameObject.SetActive(true);
            uCenter.color = new Color(0, 0, 0, tAlpha);
            uCenter.rectTransform.anchoredPosition = new Vector2(tRect.x + tRect.width * 0.5f, tRect.y + tRect.height * 0.5f);
            uCenter.rectTransform.sizeDelta = tRect.size;

            // Example: a 640x960 screen with tRect x=-100, y=-50, w=200, h=100 gives a left column
            // 220 wide, a top row 480-50=430 high, a bottom row 480-50=430 high and a right column
            // 220 wide.
            uLeftTop.rectTransform.sizeDelta = new Vector2(tScreenSize.x * 0.5f + tRect.x, tScreenSize.y * 0.5f - (tRect.y + tRect.height));
            uLeftCenter.rectTransform.sizeDelta = new Vector2(tScreenSize.x * 0.5f + tRect.x, tRect.height);
            uLeftDown.rectTransform.sizeDelta = new Vector2(tScreenSize.x * 0.5f + tRect.x, tScreenSize.y * 0.5f + tRect.y);

            uCenterTop.rectTransform.sizeDelta = new Vector2(tRect.width, tScreenSize.y * 0.5f - (tRect.y + tRect.height));
            uCenterDown.rectTransform.sizeDelta = new Vector2(tRect.width, tScreenSize.y * 0.5f + tRect.y);

            uRightTop.rectTransform.sizeDelta = new Vector2(tScreenSize.x * 0.5f - (tRect.x + tRect.width), tScreenSize.y * 0.5f - (tRect.y + tRect.height));
            uRightCenter.rectTransform.sizeDelta = new Vector2(tScreenSize.x * 0.5f - (tRect.x + tRect.width), tRect.height);
            uRightDown.rectTransform.sizeDelta = new Vector2(tScreenSize.x * 0.5f - (tRect.x + tRect.width), tScreenSize.y * 0.5f + tRect.y);
        }
        else {
            uCenter.gameObject.SetActive(false);
            
            // Zero sizes keep the pieces invisible until the gradation callback first sets them.
            uLeftTop.rectTransform.sizeDelta = new Vector2();
            uLeftCenter.rectTransform.sizeDelta = new Vector2();
            uLeftDown.rectTransform.sizeDelta = new Vector2();

            uCenterTop.rectTransform.sizeDelta = new Vector2();
            uCenterDown.rectTransform.sizeDelta = new Vector2();

            uRightTop.rectTransform.sizeDelta = new Vector2();
            uRightCenter.rectTransform.sizeDelta = new Vector2();
            uRightDown.rectTransform.sizeDelta = new Vector2();

            ActionData tActionData = uActionManager.addAction();
            tActionData.addGradationValue(0.5f, 1f, 0, (float tValue) => {
                Rect tNewRect = new Rect(tRect);
                // At a value of 1, the width grows by two screen widths and x shifts left by one,
                // so each edge moves a full screen outward and the hole exceeds the screen. At 0
                // the hole equals tRect.
                tNewRect.width += (ScreenSizeSetting.ScreenSize.x * 2) * tValue;
                tNewRect.height += (ScreenSizeSetting.ScreenSize.y * 2) * tValue;

                tNewRect.x -= (ScreenSizeSetting.ScreenSize.x * 1) * tValue;
                tNewRect.y -= (ScreenSizeSetting.ScreenSize.y * 1) * tValue;


                uLeftCenter.rectTransform.anchoredPosition = new Vector2(uLeftCenter.rectTransform.anchoredPosition.x, tNewRect.y + tNewRect.height * 0.5f);
                uCenterTop.rectTransform.anchoredPosition = new Vector2(tNewRect.x + tNewRect.width * 0.5f, uCenterTop.rectTransform.anchoredPosition.y);
                uCenterDown.rectTransform.anchoredPosition = new Vector2(tNewRect.x + tNewRect.width * 0.5f, uCenterDown.rectTransform.anchoredPosition.y);
                uRightCenter.rectTransform.anchoredPosition = new Vector2(uRightCenter.rectTransform.anchoredPosition.x, tNewRect.y + tNewRect.height * 0.5f);

                // These are the same edge formulas as the filled branch, applied to the enlarged
                // rect. A negative result means that edge of the hole lies beyond the screen.
                uLeftTop.rectTransform.sizeDelta = new Vector2(tScreenSize.x * 0.5f + tNewRect.x, tScreenSize.y * 0.5f - (tNewRect.y + tNewRect.height));
                uLeftCenter.rectTransform.sizeDelta = new Vector2(tScreenSize.x * 0.5f + tNewRect.x, tNewRect.height);
                uLeftDown.rectTransform.sizeDelta = new Vector2(tScreenSize.x * 0.5f + tNewRect.x, tScreenSize.y * 0.5f + tNewRect.y);

                uCenterTop.rectTransform.sizeDelta = new Vector2(tNewRect.width, tScreenSize.y * 0.5f - (tNewRect.y + tNewRect.height));
                uCenterDown.rectTransform.sizeDelta = new Vector2(tNewRect.width, tScreenSize.y * 0.5f + tNewRect.y);

                uRightTop.rectTransform.sizeDelta = new Vector2(tScreenSize.x * 0.5f - (tNewRect.x + tNewRect.width), tScreenSize.y * 0.5f - (tNewRect.y + tNewRect.height));
                uRightCenter.rectTransform.sizeDelta = new Vector2(tScreenSize.x * 0.5f - (tNewRect.x + tNewRect.width), tNewRect.height);
                uRightDown.rectTransform.sizeDelta = new Vector2(tScreenSize.x * 0.5f - (tNewRect.x + tNewRect.width), tScreenSize.y * 0.5f + tNewRect.y);
            });
            tActionData.onAction();
        }

        // Activated last, after every piece has been positioned and sized.
        gameObject.SetActive(true);
    }

    public void hide() {
        gameObject.SetActive(false);
    }
}
