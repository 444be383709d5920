using UnityEngine;
using UnityEngine.UI;

public class UIWaterAnim : MonoBehaviour {
    private void Update() {
        Rect a = GetComponent<RawImage>().uvRect;
        // The texture scrolls one full width per second and wraps back to 0.
        a.x += Time.deltaTime * 1f;

        if(a.x >= 1f) {
            a.x = 0f;
        }

        GetComponent<RawImage>().uvRect = a;
    }
}
