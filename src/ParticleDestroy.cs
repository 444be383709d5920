using System.Collections;
using UnityEngine;

public class ParticleDestroy : MonoBehaviour {
	private ParticleSystem ps;

	// Use this for initialization
	void Start () {
		ps = GetComponent<ParticleSystem>();
		StartCoroutine(Remove());
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator Remove() {
		yield return new WaitForSeconds(ps.main.duration);
		// Destroys the parent, so this must sit under the effect's root object.
		Destroy(transform.parent.gameObject);
	}
}
