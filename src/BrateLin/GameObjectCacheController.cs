/*
 * Declares game object loading by path or by an integer path hash.
 */
using UnityEngine;

namespace BrateLin {
    public interface GameObjectCacheController {

        GameObject loadGameObject(string tPath);

        GameObject loadGameObject(int tPathHash);

    }
}
