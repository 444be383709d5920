/*
 * Tracks expanding circular waves, draws each with a billboard and turns them into a sideways push
 * for ships. AddWave queues a wave; FixedUpdate grows and expires waves, Update positions and
 * fades their billboards, and GetForce sums the push from every wave covering a position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaveManager : MonoBehaviour {
    private static WaveManager _inst;
    public static WaveManager Instance {
        get {
            if (!_inst) {
                _inst = FindObjectOfType<WaveManager>();
            }
            return _inst;
        }
    }

    public struct SphereWave {
        public Vector3 Origin;
        public float Deathtime;
        public float Radius;
        public float ExpansionRate;
        public float Lifetime;
        public float SinOffset;
        public GameObject PlaneObject;
    }

    public Queue<SphereWave> WaveList = new Queue<SphereWave>();

    void FixedUpdate() {
        int count = WaveList.Count;
        // The count is read first so each wave is dequeued once per step; live waves go back on
        // the queue, which is also how changes to the struct copy are kept.
        for(int i = 0; i < count; i++) {
            SphereWave s = WaveList.Dequeue();

            if (Time.timeSinceLevelLoad > s.Deathtime) {
                if (s.PlaneObject ) {
                    Destroy(s.PlaneObject);
                }
            } else {
                if(!s.PlaneObject) {
                    s.PlaneObject = Instantiate(Resources.Load<GameObject>("WaveBillboard"));
                    s.PlaneObject.GetComponentInChildren<Renderer>().material.SetFloat("_Offset", s.SinOffset);
                    s.PlaneObject.GetComponentInChildren<Renderer>().material.SetFloat("_Frequency", 1f);
                }

                s.Radius += s.ExpansionRate * Time.deltaTime;
                WaveList.Enqueue(s);
            }
        }
    }

    private void Update() {
        foreach(SphereWave s in WaveList) {
            if(s.PlaneObject) {
                s.PlaneObject.transform.position = s.Origin;
                s.PlaneObject.transform.localScale = Vector3.one * s.Radius * 2f;
                // Alpha is the share of lifetime left, squared when applied; 2 of 5 seconds left
                // gives 0.4, so 0.16.
                float alpha = Mathf.Max(1f - ((s.Lifetime - (s.Deathtime - Time.timeSinceLevelLoad)) / s.Lifetime), 0f);
                s.PlaneObject.GetComponentInChildren<Renderer>().material.SetFloat("_Alpha", alpha * alpha);
            }
        }
    }

    public static void AddWave(Vector3 origin, float radius, float lifetime = 5f) {
        if (radius < 0.01f || lifetime < 0.01f) {
            return;
        }

        SphereWave s = new SphereWave();
        s.Origin = origin;
        // A radius of 3 at a 0.02 s frame starts at 1.5 and grows at 3 / 0.02 / 15 = 10, halved to
        // 5 per second; the clamp caps growth at 50.
        s.Radius = radius / 2f;
        s.ExpansionRate = Mathf.Clamp(radius / Time.deltaTime / 15f, 0f, 100f) / 2;
        s.Deathtime = Time.timeSinceLevelLoad + lifetime;
        s.Lifetime = lifetime;
        s.SinOffset = Random.Range(0f, 100000f) + Time.timeSinceLevelLoad;
        Instance.WaveList.Enqueue(s);
    }

    public static Vector4 GetForce(Vector3 pos) {
        float y = 0f;
        Vector3 v = Vector3.zero;
        foreach (SphereWave s in Instance.WaveList) {
            if ((pos - s.Origin).sqrMagnitude <= (s.Radius * s.Radius)) {
                Vector3 newV = pos - s.Origin;
                newV.y = 0f;
                // The push points horizontally away from the origin and weakens as the wave grows,
                // reaching zero once the radius passes 50 plus a twentieth of the expansion rate.
                v += newV * Mathf.Max(50f + s.ExpansionRate / 20f - s.Radius, 0f) / 5f * Time.deltaTime;
            }
        }
        v /= 0.036f;
        // The w channel is always 0; ShipAI uses it as the ship height.
        return new Vector4(v.x, v.y, v.z, y);
    }
}
