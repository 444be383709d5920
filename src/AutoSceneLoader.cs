/*
 * Loads the scene named in SceneName as soon as this object starts.
 */
using UnityEngine;

public class AutoSceneLoader : MonoBehaviour {
	public string SceneName;
    void Start () {
		Application.LoadLevel(SceneName);
    }
}
