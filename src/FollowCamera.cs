/*
 * Each frame puts this object directly below the main camera, at height zero.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {
	void Update () {
		var pos = Camera.main.transform.position;
		pos.y = 0;
		this.transform.position = pos;
	}
}
