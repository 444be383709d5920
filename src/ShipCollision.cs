/*
 * Turns contact between ship triggers into damage and sinking. Start finds the ShipAI on this
 * object, a parent or a child. When another object on the Ship layer enters, a hit from something
 * with its own ShipAI costs that ship's AvoidanceRadius in health, while anything else on that
 * layer sinks this ship at once. Sinking spawns explosions, plays a random collision sound,
 * removes this component and may add to the death count.
 */
using UnityEngine;

public class ShipCollision : MonoBehaviour {
    public ShipAI ai;
    public GameObject explosion;

    private void Start() {
        ai = GetComponent<ShipAI>();
        if (!ai) {
            ai = GetComponentInParent<ShipAI>();
        }

        if (!ai) {
            ai = GetComponentInChildren<ShipAI>();
        }
    }

    private void OnTriggerEnter(Collider c) {
        if (c.gameObject.layer == LayerMask.NameToLayer("Ship")) {
            ShipAI a = c.gameObject.GetComponentInParent<ShipAI>();

            if (!a) {
                a = c.gameObject.GetComponentInChildren<ShipAI>();
            }

            if (ai && !ai.Sinking) {
                if (a) {
                    // Since Health starts at this ship's own radius, a 30-radius ship hit by a
                    // 40-radius one sinks at once, while three hits from a 10-radius ship are
                    // needed.
                    ai.Health -= a.AvoidanceRadius;
                    if (ai.Health <= 0) {
                        if (gameObject.name == "Galleon" || gameObject.name == "Galleon(Clone)") {
                            // Galleons get five explosions scattered up to 5 units in x and 10 in
                            // z around the contact point, one unit up; other ships get a single
                            // one just above it.
                            for(int i = 0; i < 5; i++) {
                                float x = Random.Range(-5f, 5f);
                                float z = Random.Range(-10f, 10f);
                                Instantiate(explosion, c.transform.position + new Vector3(x, 1f, z), Quaternion.identity);
                            }
                        } else {
                            Instantiate(explosion, c.transform.position + Vector3.up, Quaternion.identity);
                        }

                        // Random.Range with ints returns 1 to 12 and the format pads to two
                        // digits, so 7 plays "BoatCollision07".
                        SoundEffectManager.PlaySound("BoatCollision" + Random.Range(1, 13).ToString("00.##"), 0.5f);
                        // Destroy only takes effect after this step, so a second contact in the
                        // same step is skipped by the Sinking check above.
                        Destroy(this);
                        ai.Sinking = true;

                        // Only ships currently pushed by a wave are counted as deaths.
                        if (((Vector3)ai.waveForce).magnitude > 0f) {
                            InGameUI.Instance.AddToDeathCount(1);
                        }
                    }
                } else {
                    if (gameObject.name == "Galleon" || gameObject.name == "Galleon(Clone)") {
                        for (int i = 0; i < 5; i++) {
                            float x = Random.Range(-5f, 5f);
                            float z = Random.Range(-10f, 10f);
                            Instantiate(explosion, c.transform.position + new Vector3(x, 1f, z), Quaternion.identity);
                        }
                    } else {
                        Instantiate(explosion, c.transform.position + Vector3.up, Quaternion.identity);
                    }

                    SoundEffectManager.PlaySound("BoatCollision" + Random.Range(1, 13).ToString("00.##"), 0.5f);
                    Destroy(this);
                    ai.Sinking = true;
                    if (((Vector3)ai.waveForce).magnitude > 0f) {
                        InGameUI.Instance.AddToDeathCount(1);
                    }
                }
            }
        }
    }
}
