/*
 * Keeps a running server clock: it fetches a whole-second time from url, then advances it locally
 * each frame using unscaled time. The static refreshServerTime stores callbacks and a retry policy
 * on the single instance, and each failed request arms a countdown that Update uses to start
 * another attempt. Files named through afterSaveFile are saved once the clock passes their
 * deadline, and all pending files are flushed when the app pauses. On pause, the current server
 * time is also written as the out-time in ServerTimeData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ServerTime : MonoBehaviour {
    /// <summary>
    /// Set in Awake; every static method dereferences it, so a ServerTime must be awake before any
    /// of them is called.
    /// </summary>
    static ServerTime _instance;
    CVJson _timeData;
    Text _failText;
    Action<long> _successAction;
    int _retryCount;
    float _retryDelay;
    Action _failAction;
    long _serverTimeSec;
    int _ingRetryCount;
    float _ingRetryDelay;
    bool _isInited;
    bool _isRetryDelaying;
    float _willAddTime;
    bool _isPaused;
    
    public string url = "http://time-server.example";
    static Dictionary<string, long> _afterSaveFiles = new Dictionary<string, long>();

    void Awake() {
        DontDestroyOnLoad(this);
        _instance = this;

        _timeData = DataController.loadFileToJson("ServerTimeData");
    }
    /// <summary>
    /// Clearing the attempt counter gives each refresh a fresh retry budget, and clearing
    /// _willAddTime drops leftover fractional seconds.
    /// </summary>
    public void refreshServerTimeSec() {
        _willAddTime = 0;
        _ingRetryCount = 0;
        _isRetryDelaying = false;
        tryRefreshServerTimeSec();
    }
    void tryRefreshServerTimeSec() {
        StartCoroutine(coRefreshServerTimeSec());
    }
    IEnumerator coRefreshServerTimeSec() {
        WWW www = new WWW(url);
        yield return www;
        
        if (string.IsNullOrEmpty(www.error)) {
            // The response body must be a plain integer, or long.Parse throws.
            _serverTimeSec = long.Parse(www.text);
            _isInited = true;
            // The out-time is written only when none is stored yet (zero or less), which sets a
            // first-run baseline.
            if(_timeData[CET.kOutTime].ToLong <= 0) {
                _timeData[CET.kOutTime].ToLong = _serverTimeSec;
                DataController.saveJsonToFile(_timeData, "ServerTimeData", false);
            }
            _successAction(_serverTimeSec);
        }
        else if (_retryCount < 0 || _ingRetryCount < _retryCount) {
            retryDelay();
        }
        else {
            if (_failAction != null) {
                _failAction();
            }
        }
        www.Dispose();
    }

    public static void setFailText(Text tFailText) {
        _instance._failText = tFailText;
    }
    public static long getIngServerTimeSec() {
        return _instance._serverTimeSec;
    }
    public static void refreshServerTime(Action<long> tSuccessAction, Action tFailAction = null, int tRetryCount = -1, float tRetryDelay = 0.5f) {
        if (_instance._failText != null) {
            _instance._failText.text = string.Empty;
        }
        _instance._successAction = tSuccessAction;
        _instance._failAction = tFailAction;
        _instance._retryCount = tRetryCount;
        _instance._retryDelay = tRetryDelay;
        _instance.refreshServerTimeSec();
    }
    /// <summary>
    /// The retry is not immediate: Update counts _ingRetryDelay down in unscaled time and then
    /// starts the coroutine again.
    /// </summary>
    void retryDelay() {
        ++_ingRetryCount;
        if (_failText != null) {
            _failText.text = "통신 실패(" + _ingRetryCount.ToString("0") + ")";
        }

        _ingRetryDelay = _retryDelay;
        _isRetryDelaying = true;
    }
    
    // Update is called once per frame
    void Update() {
        if (_isRetryDelaying) {
            _ingRetryDelay -= Time.unscaledDeltaTime;
            if (_ingRetryDelay <= 0) {
                _isRetryDelaying = false;
                tryRefreshServerTimeSec();
            }
        }
        if (_isInited) {
            _willAddTime += Time.unscaledDeltaTime;
            // Only whole seconds move to the clock and the remainder is kept: for example, 1.3
            // adds one second and carries 0.3.
            while (_willAddTime >= 1) {
                ++_serverTimeSec;
                _willAddTime -= 1;
            }

            // check save data
            HashSet<string> tHash = new HashSet<string>();
            foreach (KeyValuePair<string, long> pair in _afterSaveFiles) {
                if (pair.Value <= _serverTimeSec) {
                    tHash.Add(pair.Key);
                }
            }
            foreach (string tFilename in tHash) {
                DataController.saveJsonToFile(DataController.loadFileToJson(tFilename), tFilename, true);
                _afterSaveFiles.Remove(tFilename);
            }
        }
    }
    /// <summary>
    /// The deadline is ten server-seconds from now, and calling again pushes it back, so repeated
    /// calls within that window lead to one save.
    /// </summary>
    public static void afterSaveFile(string tFilename) {
        if (_afterSaveFiles.ContainsKey(tFilename)) {
            _afterSaveFiles[tFilename] = getIngServerTimeSec() + 10;
        }
        else {
            _afterSaveFiles.Add(tFilename, getIngServerTimeSec() + 10);
        }
    }
    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) { // OnPause
            // _isPaused stops repeated pause notifications from saving twice before a resume.
            if (!_isPaused) {
                _isPaused = true; // 멈춤 체크
                saveFiles();
            }
        }
        else {
            _isPaused = false;
        }
    }
    void saveFiles() {
        foreach (KeyValuePair<string, long> pair in _afterSaveFiles) {
            DataController.saveJsonToFile(DataController.loadFileToJson(pair.Key), pair.Key, true);
        }
        _afterSaveFiles.Clear();
        _timeData[CET.kOutTime].ToLong = _serverTimeSec;
        DataController.saveJsonToFile(_timeData, "ServerTimeData", false);
    }
}
