/*
 * Canvas raycast filter that rejects every point, so UI raycasts pass through this object's
 * graphic.
 */
using UnityEngine;

public class RaycastPassThrough : MonoBehaviour,ICanvasRaycastFilter
{
    void Start(){

    }


    void Update(){

    }


    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return false;
    }
}
