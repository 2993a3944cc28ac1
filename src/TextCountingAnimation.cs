/*
 * Counts a UI Text up or down to a target over counting_time seconds, stepping in FixedUpdate, for
 * either double or BigFloat values. initValue shows a value at once, and changeValue keeps the
 * displayed value and starts moving toward the new target. Once either BigFloat overload has been
 * called, _isBigFloat stays true and FixedUpdate uses only the BigFloat fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCountingAnimation : MonoBehaviour {
    public string text_format = "{0:0}";

    public float counting_time = 0.5f;
    public double base_value = 0;
    public BigFloat baseValueBig = new BigFloat(0);

    private float _timeValue = 0;
    private double _beforeValue = 0;
    private bool _isChanging = false;
    private BigFloat _beforeValueBig = new BigFloat();
    private bool _isBigFloat = false;
    
    private Text ugui_text;

    public void initValue (double t_value) {
        _isChanging = false;
        base_value = t_value;
        _beforeValue = base_value;

        if (ugui_text == null) {
            ugui_text = GetComponent<Text>();
        }
        ugui_text.text = string.Format(text_format, _beforeValue);
    }
    public void initValue(BigFloat tValue) {
        _isBigFloat = true;
        _isChanging = false;
        baseValueBig = new BigFloat(tValue);
        _beforeValueBig = new BigFloat(baseValueBig);

        if (ugui_text == null) {
            ugui_text = GetComponent<Text>();
        }
        ugui_text.text = string.Format(text_format, _beforeValueBig.toStr(false, false));
    }
    /// <summary>
    /// The int and float overloads only widen to double.
    /// </summary>
    public void changeValue (int t_value) {
        changeValue((double)t_value);
    }
    public void changeValue(float t_value) {
        changeValue((double)t_value);
    }
    public void changeValue (double t_value) {
        _timeValue = 0;
        
        if (ugui_text == null) {
            ugui_text = GetComponent<Text>();
        }
        // The animation starts from the value currently shown, not the previous target, so an
        // interrupted count continues from where it was.
        ugui_text.text = string.Format(text_format, _beforeValue);
        base_value = t_value;
        _isChanging = true;
    }
    public void changeValue(BigFloat tValue) {
        _isBigFloat = true;
        _timeValue = 0;

        if (ugui_text == null) {
            ugui_text = GetComponent<Text>();
        }
        ugui_text.text = string.Format(text_format, _beforeValueBig.toStr(false, false));
        baseValueBig = new BigFloat(tValue);
        _isChanging = true;
    }

    void Awake () {
        if (ugui_text == null) {
            ugui_text = GetComponent<Text>();
        }
        // Seeds the displayed values from the inspector base values, so the first changeValue
        // animates from them.
        _beforeValue = base_value;
        _beforeValueBig = new BigFloat(baseValueBig);
    }
    void FixedUpdate() {
        if (_isChanging) {
            float tBeforeTime = _timeValue;
            _timeValue += Time.fixedDeltaTime;

            if (_isBigFloat) {
                // At the end the value snaps to the exact target, removing any rounding left by
                // the steps.
                if (_timeValue >= counting_time) {
                    _beforeValueBig = new BigFloat(baseValueBig);
                    _isChanging = false;
                }
                else {
                    // Same stepping rule as the double branch below, done with BigFloat
                    // arithmetic.
                    _beforeValueBig += (baseValueBig - _beforeValueBig) * new BigFloat(_timeValue - tBeforeTime) / new BigFloat(counting_time - tBeforeTime);
                }
                ugui_text.text = string.Format(text_format, _beforeValueBig.toStr(false, false));
            }
            else {
                if (_timeValue >= counting_time) {
                    _beforeValue = base_value;
                    _isChanging = false;
                }
                else {
                    // Each step covers the step's share of the remaining time, so progress is
                    // linear. Example: counting_time 0.5 and step 0.02 from 0 to 100 give a first
                    // step of 100 × 0.02 / 0.5 = 4, then 96 × 0.02 / 0.48 = 4.
                    _beforeValue += (base_value - _beforeValue) * (_timeValue - tBeforeTime) / (counting_time - tBeforeTime);
                }
                ugui_text.text = string.Format(text_format, _beforeValue);
            }
        }
    }
}
