/*
 * Keeps this object alive across scene loads once it has started.
 */
using UnityEngine;

public class DoNotDestroyOnLoadScript : MonoBehaviour {
    void Start () {
        DontDestroyOnLoad(gameObject);
    }
}
