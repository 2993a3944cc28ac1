/*
 * Works out a logical screen size once per run and rescales the assigned canvases and cameras to
 * fit it. The base is 640x960 in portrait or 960x640 in landscape, compared against the device
 * aspect ratio. The first instance's Awake stores the results in static fields, and later
 * instances only rebuild their non-static base size from the stored orientation. Start then
 * compares ScreenRate with 1.5 to choose a scale factor and applies it to canvas positions and
 * sizes and to camera positions. In one branch per orientation it also scales the camera
 * orthographic size. Other classes read ScreenSize after this has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenSizeSetting : MonoBehaviour
{
    public List<GameObject> uCameras;
    public List<GameObject> uCanvases;
    /// <summary>
    /// Both loops in Start index this list with the same i, so entry i serves canvas i and camera
    /// i. It needs at least as many entries as the longer of the two lists.
    /// </summary>
    public List<Vector3> uBasePositions;
    public bool uIsPortrait = true;
	/// <summary>
	/// Only the first instance to run Awake copies its uIsPortrait here, and every later instance's
	/// inspector value is ignored.
	/// </summary>
	public static bool isPortrait = true;

    private static bool isInitedScreenSize = false;
    /// <summary>
    /// The long axis divided by the short axis for the chosen orientation: height/width in
    /// portrait, width/height in landscape.
    /// </summary>
    public static float ScreenRate;
    public static Vector2 ScreenSize;

    private Vector2 _baseSize;
    private float _baseOrthographicSize;
    
    void Awake ()
    {
        if (!isInitedScreenSize) {
        	isPortrait = uIsPortrait;
            if (isPortrait) {
                _baseSize = new Vector2(640, 960);
                // Example: a 1080x1920 portrait screen gives 1.777, which is above 1.5, so the
                // width stays 640 and the height becomes 1137.8. A 768x1024 screen gives 1.333, so
                // the height stays 960 and the width becomes 720.
                ScreenRate = 1f * Screen.height / Screen.width;
                if (ScreenRate > 1.5f) {
                    ScreenSize = new Vector2(_baseSize.x, _baseSize.x * ScreenRate);
                }
                else {
                    ScreenSize = new Vector2(_baseSize.y / ScreenRate, _baseSize.y);
                }
                // An orthographic size is half the visible height in world units, so half the base
                // height maps one unit to one base pixel.
                _baseOrthographicSize = _baseSize.y * 0.5f;
            }
            else {
                _baseSize = new Vector2(960, 640);
                ScreenRate = 1f * Screen.width / Screen.height;
                if (ScreenRate > 1.5f) {
                    ScreenSize = new Vector2(_baseSize.y * ScreenRate, _baseSize.y);
                }
                else {
                    ScreenSize = new Vector2(_baseSize.x, _baseSize.x / ScreenRate);
                }
                _baseOrthographicSize = _baseSize.y * 0.5f;
            }
            isInitedScreenSize = true;
        }
        else {
            // _baseSize and _baseOrthographicSize are per instance, so instances after the first
            // still need them even though the statics are already set.
            _baseSize = isPortrait ? new Vector2(640, 960) : new Vector2(960, 640);
            _baseOrthographicSize = _baseSize.y * 0.5f;
        }
    }
	
	void Start () {
        if (isPortrait) {
            // For screens at least as tall as 3:2, every axis and the orthographic size are scaled
            // so the 640 width still fits. Example: 1.777/1.5 = 1.185, and 480 × 1.185 = 568.9,
            // which is half of ScreenSize's 1137.8 height.
            if (ScreenRate >= 1.5f) {
                float tSizeRate = ScreenRate / 1.5f;
                for (int i = 0; i < uCanvases.Count; ++i) {
                    RectTransform tCanvasRT = uCanvases[i].GetComponent<RectTransform>();
                    tCanvasRT.position = new Vector3(uBasePositions[i].x * tSizeRate, uBasePositions[i].y * tSizeRate);
                    tCanvasRT.sizeDelta = new Vector2(_baseSize.x * tSizeRate, _baseSize.y * tSizeRate);
                }

                for (int i = 0; i < uCameras.Count; ++i) {
                    Camera tCameraCom = uCameras[i].GetComponent<Camera>();
                    tCameraCom.orthographicSize = _baseOrthographicSize * tSizeRate;
                    uCameras[i].transform.position = new Vector3(uBasePositions[i].x * tSizeRate, uBasePositions[i].y * tSizeRate, uBasePositions[i].z);
                }
            }
            else {
                // For wider screens, only the x positions are scaled. The canvas takes ScreenSize
                // and the orthographic size is left alone, so the full 960 height stays visible.
                float tSizeRate = 1.5f / ScreenRate;
                for (int i = 0; i < uCanvases.Count; ++i) {
                    RectTransform tCanvasRT = uCanvases[i].GetComponent<RectTransform>();
                    tCanvasRT.position = new Vector3(uBasePositions[i].x * tSizeRate, uBasePositions[i].y);
                    tCanvasRT.sizeDelta = ScreenSize;
                }

                for (int i = 0; i < uCameras.Count; ++i) {
                    uCameras[i].transform.position = new Vector3(uBasePositions[i].x * tSizeRate, uBasePositions[i].y, uBasePositions[i].z);
                }
            }
        }
        else {
            // For landscape screens wider than 3:2, the same pattern applies: the height is kept,
            // x positions are scaled and canvases take ScreenSize.
            if (ScreenRate >= 1.5f) {
                float tSizeRate = ScreenRate / 1.5f;
                for (int i = 0; i < uCanvases.Count; ++i) {
                    RectTransform tCanvasRT = uCanvases[i].GetComponent<RectTransform>();
                    tCanvasRT.position = new Vector3(uBasePositions[i].x * tSizeRate, uBasePositions[i].y);
                    tCanvasRT.sizeDelta = ScreenSize;
                }

                for (int i = 0; i < uCameras.Count; ++i) {
                    uCameras[i].transform.position = new Vector3(uBasePositions[i].x * tSizeRate, uBasePositions[i].y, uBasePositions[i].z);
                }
            }
            else {
                // For landscape screens narrower than 3:2, everything is scaled. Example: 1024x768
                // gives 1.333, so the factor is 1.125 and the orthographic size becomes 320 ×
                // 1.125 = 360, which is half of ScreenSize's 720 height.
                float tSizeRate = 1.5f / ScreenRate;
                for (int i = 0; i < uCanvases.Count; ++i) {
                    RectTransform tCanvasRT = uCanvases[i].GetComponent<RectTransform>();
                    tCanvasRT.position = new Vector3(uBasePositions[i].x * tSizeRate, uBasePositions[i].y * tSizeRate);
                    tCanvasRT.sizeDelta = new Vector2(_baseSize.x * tSizeRate, _baseSize.y * tSizeRate);
                }

                for (int i = 0; i < uCameras.Count; ++i) {
                    Camera tCameraCom = uCameras[i].GetComponent<Camera>();
                    tCameraCom.orthographicSize = _baseOrthographicSize * tSizeRate;
                    uCameras[i].transform.position = new Vector3(uBasePositions[i].x * tSizeRate, uBasePositions[i].y * tSizeRate, uBasePositions[i].z);
                }
            }
        }
	}
}
