/*
 * Declares pointer down, drag and up callbacks, each receiving a position vector.
 */
using UnityEngine;


public interface OnTouchCallBack {

    void onPointerDown(Vector2 tPosition);

    void onDrag(Vector2 tPosition);

    void onPointerUp(Vector2 tPosition);

}
