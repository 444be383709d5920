/*
 * Spawns ships on routes across the player bounds and keeps the list of live ships that ShipAI
 * reads for avoidance. Start makes one chance-based pass of MaxBoats attempts; Update then keeps
 * one Spawn coroutine running at a time, each adding at most one ship while under MaxBoats and
 * waiting spawnDelay before the next. Routes pick a random point in the bounds, start near it and
 * end near its mirror through the origin, snapped to the bounds edge. GenerateShip chooses a
 * prefab by weight, wires up ShipAI and ShipCollision and registers the ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipGen : MonoBehaviour {    
    private static ShipGen _inst;
    public static ShipGen Instance { 
        get {
            if (!_inst) {
                _inst = FindObjectOfType<ShipGen>();
            }
            return _inst; 
        } 
    }

    public GameObject[] boats;

    [Range(0f, 1f)]
    public float SpawnChance = 0.5f;

    public int MaxBoats = 16;

    /// <summary>
    /// One weight per entry of boats, matched by index.
    /// </summary>
    public float[] weights;

    [Range(0f, 5f)]
    public float spawnDelay;

    [Range(0f, 50f)]
    public float destinationVariation;

    public GameObject explosion;

    public List<GameObject> SpawnedBoats = new List<GameObject>();
    public List<ShipRepulsor> Repulsors = new List<ShipRepulsor>();

    float totalWeight = 0f;
    bool isWaiting = false;

    private void Start()
    {
        for (int i = 0; i < weights.Length; i++)
        {
            totalWeight += weights[i];
        }

        for (int i = 0; i < MaxBoats; i++) {
            if (Random.Range(0f, 1f) < SpawnChance)
            {
                Bounds PB = PlayerBounds.GetCurrentBounds();
                Vector3 ScenPos = new Vector3(Random.Range(PB.min.x, PB.max.x), 0f, Random.Range(PB.min.z, PB.max.z));
                // Ships seeded here appear within 150 units of the random point; the target
                // mirrors that point through the origin, is snapped to an edge and pushed 200
                // units further away from the point's direction.
                Vector3 Start = ScenPos + Random.insideUnitSphere * 150f;
                Vector3 Target = -ScenPos + Random.onUnitSphere * destinationVariation;
                Start.y = 0f;
                Target.y = 0f;
                Target = SnapToBounds(Target, PB) - ScenPos.normalized * 200f;
                GenerateShip(Start, Target);
            }
        }
    }

    private void Update()
    {
        if (!isWaiting) {
            StartCoroutine(Spawn());
        }
        // A copy is iterated so destroyed entries can be removed during the loop.
        foreach (GameObject g in SpawnedBoats.ToArray()) {
            if (!g) {
                SpawnedBoats.Remove(g);
            }
        }
    }

    /// <summary>
    /// Moves the point onto the nearest of the four vertical sides of the box, changing only x or
    /// z; ties go to max x, max z, min x, then min z. With x and z in -100..100, (80,0,-30) is 20
    /// from max x and 70 from min z, so it becomes (100,0,-30).
    /// </summary>
    Vector3 SnapToBounds (Vector3 point, Bounds b) {
        Vector3 onBounds = b.max - point;
        onBounds.x = Mathf.Abs(onBounds.x);
        onBounds.z = Mathf.Abs(onBounds.z);

        Vector3 negBounds = b.min - point;
        negBounds.x = Mathf.Abs(negBounds.x);
        negBounds.z = Mathf.Abs(negBounds.z);

        float m = Mathf.Min(onBounds.x, onBounds.z, negBounds.x, negBounds.z);

        if (m == onBounds.x) {
            point.x = b.max.x;
        } else if (m == onBounds.z) {
            point.z = b.max.z;
        } else if (m == negBounds.x) {
            point.x = b.min.x;
        } else if (m == negBounds.z) {
            point.z = b.min.z;
        }

        return point;
    }

    IEnumerator Spawn () {
        // Set before any yield so Update starts no second coroutine in the meantime.
        isWaiting = true;

        if (SpawnedBoats.Count < MaxBoats && Random.Range(0f, 1f) < SpawnChance) {
            Bounds PB = PlayerBounds.GetCurrentBounds();
            Vector3 ScenPos = new Vector3(
                    Random.Range(PB.min.x, PB.max.x),
                    0f,
                    Random.Range(PB.min.z, PB.max.z)
            );
            ScenPos.y = 0f;

            Vector3 Start, Target;
            Vector3 RandVec = -ScenPos + Random.onUnitSphere * destinationVariation;
            RandVec.y = 0f;
            // The start is snapped to the edge and then pushed 200 units outward along the random
            // point's direction from the origin.
            Start = SnapToBounds(ScenPos, PB) + ScenPos.normalized * 200f;
            Target = SnapToBounds(RandVec, PB) - ScenPos.normalized * 200f;

            GenerateShip(Start, Target);
        }

        yield return new WaitForSeconds(spawnDelay);
        isWaiting = false;
    }

    void GenerateShip (Vector3 startPoint, Vector3 endPoint) {
        // w is drawn from 0 to totalWeight and lands in the prefab whose cumulative weight span
        // contains it; with weights {1,3}, w in [0,1) picks boats[0] and w in [1,4) picks boats[1].
        float w = Random.Range(0, totalWeight);
        float curSum = 0;

        GameObject newBoat = null;
        for (int i = 0; i < weights.Length; i++) {
            if (w >= curSum && w < curSum + weights[i]) {
                newBoat = boats[i];
                break;
            }
            curSum += weights[i];
        }

        GameObject b = Instantiate(newBoat, startPoint, Quaternion.identity);
        ShipAI ai = b.GetComponent<ShipAI>();
        // Runs before the new ship's first physics step, so FixedUpdate never sees an unset m_Pos
        // or Target.
        ai.Initialize(startPoint, endPoint);
        b.AddComponent<ShipCollision>();
        b.GetComponent<ShipCollision>().explosion = explosion;
        SpawnedBoats.Add(b);
        // Activates the copy even when the prefab is stored inactive.
        b.SetActive(true);
    }
}
