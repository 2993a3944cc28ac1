/*
 * Declares loading Spine skeleton data assets by path or by integer path hash.
 */
using UnityEngine;

namespace BrateLin {
    public interface SkeletonDataAssetCacheController {

        Spine.Unity.SkeletonDataAsset loadSkeletonDataAsset(string tPath);

        Spine.Unity.SkeletonDataAsset loadSkeletonDataAsset(int tPathHash);

    }
}
