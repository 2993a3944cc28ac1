/*
 * Declares sprite loading by one or two paths, and sprite sizing against a maximum.
 */
using UnityEngine;

namespace BrateLin {
    public interface SpriteCacheController {
        Sprite loadSprite(string tPath);

        Sprite loadSprite(string tPath1, string tPath2);

        Vector2 getSpriteSizeToImageSize(Sprite tSprite, float tMaxSize);
    }
}
