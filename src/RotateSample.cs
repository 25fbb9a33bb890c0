/*
 * Rocks the object a quarter turn about x and back forever with iTween.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour {

    void Start() {
        iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
    }
}
