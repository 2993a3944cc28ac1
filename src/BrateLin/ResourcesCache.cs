/*
 * Keeps one dictionary per asset type (sprites, prefabs, Spine skeleton data and audio clips),
 * each keyed by the path string's hash code, so every asset is loaded once through Unity's
 * Resources API and then served from memory. Awake stores the component as a static instance that
 * stays alive across scene loads. The static Sprite, GameObject, SkeletonDataAsset and AudioClip
 * properties hand that instance out through its controller interfaces. Audio playback goes either
 * straight to an AudioSource or, when delayed, through a timed action from the ActionManager on
 * the same GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace BrateLin
{
    public class ResourcesCache : MonoBehaviour, SpriteCacheController, GameObjectCacheController, SkeletonDataAssetCacheController, AudioClipCacheController
    {
        private ActionManager _actionManager;
        private AudioSource _audioSource;

        /// <summary>
        /// Keys are the path's hash code, not the path itself. The folder-and-name sprite overload
        /// uses the hash of "folder/name".
        /// </summary>
        private Dictionary<int, Sprite> _spritesCache = new Dictionary<int, Sprite>();
        private Dictionary<int, GameObject> _gameObjectsCache = new Dictionary<int, GameObject>();
        private Dictionary<int, SkeletonDataAsset> _skeletonDataAssetsCache = new Dictionary<int, SkeletonDataAsset>();
        private Dictionary<int, AudioClip> _audioClipsCache = new Dictionary<int, AudioClip>();

        /// <summary>
        /// Null until Awake runs, so every static accessor returns null before then and
        /// getActionData throws; isReady reports whether Awake has run.
        /// </summary>
        private static ResourcesCache _instance = null;

        private void Awake()
        {
            // Keeps this object, and so all four caches, alive when a new scene loads.
            DontDestroyOnLoad(this);

            // Both components must be on the same GameObject: play's delay path uses the action
            // manager, and _play falls back to the audio source.
            _actionManager = GetComponent<ActionManager>();
            _audioSource = GetComponent<AudioSource>();

            _instance = this;
        }
        private void Start()
        {
        }

        public static ActionData getActionData()
        {
            return _instance._actionManager.addAction();
        }
        public static bool isReady()
        {
            return _instance != null;
        }
        public static SpriteCacheController Sprite{ get { return _instance; } }
        public Sprite loadSprite(string tPath)
        {
            return _loadSprite(tPath);
        }
        private Sprite _loadSprite(string tPath)
        {
            int tHash = tPath.GetHashCode();
            // Resources.Load returns null for a missing asset, and that null is cached too, so
            // later calls return null without trying to load again.
            if (!_spritesCache.ContainsKey(tHash))
            {
                _spritesCache.Add(tHash, Resources.Load<Sprite>(tPath));
            }
            return _spritesCache[tHash];
        }
        public Sprite loadSprite(string tPath1, string tPath2)
        {
            return _loadSprite(tPath1, tPath2);
        }
        private Sprite _loadSprite(string tPath1, string tPath2)
        {
            // For example, ("UI/Icons", "Coin") looks up the hash of "UI/Icons/Coin". On a miss,
            // every sprite in the folder is cached under "UI/Icons/<name>". If no sprite has that
            // name, the final lookup throws KeyNotFoundException.
            int tHash = (tPath1 + "/" + tPath2).GetHashCode();
            if (!_spritesCache.ContainsKey(tHash))
            {
                Sprite[] tSprites = Resources.LoadAll<Sprite>(tPath1);
                int tLength = tSprites.Length;
                for (int i = 0; i < tLength; ++i)
                {
                    // Overwrites a key already present, for example when the folder was loaded
                    // before and the asked-for name was not in it.
                    _spritesCache[(tPath1 + "/" + tSprites[i].name).GetHashCode()] = tSprites[i];
                }
            }
            return _spritesCache[tHash];
        }
        public Vector2 getSpriteSizeToImageSize(Sprite tSprite, float tMaxSize)
        {
            // Works in world units, then scales so the longer side equals tMaxSize. At 100 pixels
            // per unit, 200x100 px gives 2x1 and ratio 0.5, so tMaxSize 10 yields (10, 5); 100x200
            // px gives ratio 2 and yields (5, 10).
            Vector2 tImageSize = tSprite.rect.size / tSprite.pixelsPerUnit;
            float tRatio = tImageSize.y / tImageSize.x;
            if (tRatio >= 1f)
            {
                return new Vector2(tMaxSize / tRatio, tMaxSize);
            }
            return new Vector2(tMaxSize, tMaxSize * tRatio);
        }

        public static GameObjectCacheController GameObject { get { return _instance; } }
        public GameObject loadGameObject(string tPath)
        {
            return _loadGameObject(tPath);
        }
        public GameObject loadGameObject(int tPathHash)
        {
            return _loadGameObject(tPathHash);
        }
        private GameObject _loadGameObject(string tPath)
        {
            int tHash = tPath.GetHashCode();
            if (!_gameObjectsCache.ContainsKey(tHash))
            {
                GameObject tResult = Resources.Load<GameObject>(tPath);
                // A missing prefab throws and is not cached, so a later call with the same path
                // tries to load it again.
                if (tResult == null)
                {
                    throw new NullReferenceException("Invalid path! : " + tPath);
                }
                _gameObjectsCache.Add(tHash, tResult);
            }
            return _gameObjectsCache[tHash];
        }
        /// <summary>
        /// Finds only entries that an earlier string-path call has already cached; this overload
        /// never loads anything.
        /// </summary>
        private GameObject _loadGameObject(int tPathHash)
        {
            if (!_gameObjectsCache.ContainsKey(tPathHash))
            {
                throw new NullReferenceException("Invalid reference object!");
            }
            return _gameObjectsCache[tPathHash];
        }

        public static SkeletonDataAssetCacheController SkeletonDataAsset { get { return _instance; } }
        public SkeletonDataAsset loadSkeletonDataAsset(string tPath)
        {
            return _loadSkeletonDataAsset(tPath);
        }
        public SkeletonDataAsset loadSkeletonDataAsset(int tPathHash)
        {
            return _loadSkeletonDataAsset(tPathHash);
        }
        private SkeletonDataAsset _loadSkeletonDataAsset(string tPath)
        {
            int tHash = tPath.GetHashCode();
            if (!_skeletonDataAssetsCache.ContainsKey(tHash))
            {
                SkeletonDataAsset tResult = Resources.Load<SkeletonDataAsset>(tPath);
                if (tResult == null)
                {
                    throw new NullReferenceException("Invalid path! : " + tPath);
                }
                _skeletonDataAssetsCache.Add(tHash, tResult);
            }
            return _skeletonDataAssetsCache[tHash];
        }
        /// <summary>
        /// Like the prefab overload, this only returns skeleton data that a string-path call has
        /// already cached.
        /// </summary>
        private SkeletonDataAsset _loadSkeletonDataAsset(int tPathHash)
        {
            if (!_skeletonDataAssetsCache.ContainsKey(tPathHash))
            {
                throw new NullReferenceException("Invalid reference object!");
            }
            return _skeletonDataAssetsCache[tPathHash];
        }

        public static AudioClipCacheController AudioClip { get { return _instance; } }
        public AudioClip loadAudioClip(string tPath)
        {
            return _loadAudioClip(tPath);
        }
        private AudioClip _loadAudioClip(string tPath)
        {
            int tHash = tPath.GetHashCode();
            if (!_audioClipsCache.ContainsKey(tHash))
            {
                // As with sprites, a missing clip is cached as null.
                _audioClipsCache.Add(tHash, Resources.Load<AudioClip>(tPath));
            }
            return _audioClipsCache[tHash];
        }
        public void play(string tPath, bool tLoop = false, float tDelay = 0f, AudioSource tAudioSource = null)
        {
            // A delay of zero or less plays at once. A positive delay wraps the same call in a
            // timed action that starts immediately.
            if (tDelay <= 0f)
            {
                _instance._play(tPath, tLoop, tDelay, tAudioSource);
            }
            else
            {
                ActionData tActionData = _instance._actionManager.addAction();
                tActionData.addDelayTime(tDelay,
                    () =>
                    {
                        _instance._play(tPath, tLoop, tDelay, tAudioSource);
                    });
                tActionData.onAction();
            }
        }
        /// <summary>
        /// Uses the caller's AudioSource if one is given, otherwise the shared one. Assigning the
        /// new clip replaces whatever that source was playing.
        /// </summary>
        private void _play(string tPath, bool tLoop = false, float tDelay = 0f, AudioSource tAudioSource = null)
        {
            if (tAudioSource != null)
            {
                tAudioSource.clip = _instance._loadAudioClip(tPath);
                tAudioSource.loop = tLoop;
                tAudioSource.Play();
            }
            else
            {
                _instance._audioSource.clip = _instance._loadAudioClip(tPath);
                _instance._audioSource.loop = tLoop;
                _instance._audioSource.Play();
            }
        }
    }
}
