/*
 * Scrolls a RawImage texture sideways at one UV width per second, wrapping at 1 to loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWaterAnim : MonoBehaviour {
    private void Update() {
        Rect uvRect = GetComponent<RawImage>().uvRect;
        uvRect.x += Time.deltaTime * 1f;

        if(uvRect.x >= 1f) {
            uvRect.x = 0f;
        }

        GetComponent<RawImage>().uvRect = uvRect;
    }
}
