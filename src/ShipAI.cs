/*
 * Moves one ship from Start toward Target while steering around other ships and being pushed by
 * waves. Initialize must run before the first physics step, because it sets the simulated position
 * m_Pos and the references used while sinking. FixedUpdate advances m_Pos and the heading m_Rot
 * from GetVelocity and WaveManager.GetForce, and Update only eases the visible transform toward
 * them. Once Sinking is set from outside, velocity becomes zero and Update lowers and tilts the
 * ship until its collider falls below the player bounds, then destroys it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipAI : MonoBehaviour
{
    public float Health = 100f;
    public Vector3 Start;
    public Vector3 Target;
    public bool ShouldDestroy;
    public bool Sinking;

    public float Speed = 8f;
    public float RotationSpeed = 1f;
    public float AvoidanceRadius = 30f;
    public Vector4 waveForce = Vector4.zero;

    public Collider coll;
    public Vector3 reference;
    private Vector3 m_Pos;
    private Quaternion m_Rot;
    private Bounds bound;
    public Vector3 LastVelocity { get; internal set; }

    public void Initialize(Vector3 start, Vector3 tg)
    {
        m_Pos = start;
        Start = start;
        Target = tg;
        coll = GetComponent<Collider>();
        if (!coll)
        {
            coll = GetComponentInChildren<Collider>();
        }

        // A point far above the ship, so ClosestPointOnBounds in Update returns a point on the top
        // face of the collider bounds.
        reference = new Vector3(0f, 1000f, 0f);
        bound = PlayerBounds.GetCurrentBounds();
        // Health starts equal to this ship's own avoidance radius, which is also the damage it
        // deals to other ships on contact.
        Health = AvoidanceRadius;
    }

    private Vector3 GetVelocity()
    {
        if (Sinking) { return Vector3.zero; }
        Vector3 vel = (Target - transform.position).normalized;
        foreach(GameObject g in ShipGen.Instance.SpawnedBoats) {
            if (g) {
                float dist = Vector3.Distance(g.transform.position, m_Pos);
                ShipAI a = g.GetComponent<ShipAI>();

                // The larger of the two radii is used, so both ships react at the same range;
                // radii 30 and 40 give 40.
                float m = AvoidanceRadius;
                if (a) {
                    m = Mathf.Max(m, a.AvoidanceRadius);
                }
                if (dist < m) {
                    float dot = Vector3.Dot(LastVelocity, a.LastVelocity);
                    Vector3 otherBoatVec = a.LastVelocity;

                    // On near-opposite headings each ship sidesteps along its own right axis,
                    // flipped when the two right axes point opposite ways; otherwise it falls in
                    // with the other's heading, reversed if the headings diverge.
                    if (dot < -0.75f) {
                        float f = Vector3.Dot(transform.right, a.transform.right);
                        otherBoatVec = Mathf.Sign(f) * transform.right;
                    } else {
                        otherBoatVec *= Mathf.Sign(dot);
                    }

                    // Strength falls linearly from 1 at contact to 0 at the radius; m 40 and dist
                    // 10 give 0.75, applied to that heading plus a push straight away from the
                    // other ship.
                    float strength = (m - dist) / m;
                    vel += strength * (otherBoatVec.normalized + (m_Pos - g.transform.position).normalized);
                }
            }
        }

        // Remove vertical component and normalize
        vel.y = 0;
        vel.Normalize();
        LastVelocity = vel;

        return vel;
    }

    private void FixedUpdate()
    {
        // Arrival counts within twice the speed, 16 units at the default of 8.
        if (ShouldDestroy || Vector3.Distance(transform.position, Target) < Speed * 2f)
        {
            // The guard keeps removal from the spawned list to a single time.
            if (!ShouldDestroy) {
                ShipGen.Instance.SpawnedBoats.Remove(gameObject);
            }
            ShouldDestroy = true;
            if(!GetComponentInChildren<Renderer>().isVisible) {
                Destroy(gameObject);
                return;
            } else {
                // While still visible, the target moves 10000 units further along the route, so
                // the ship sails on out of view before being destroyed.
                Target += (Target - Start).normalized * 10000f;
            }
        }
        LastVelocity = Vector3.Lerp(LastVelocity, GetVelocity(), Time.deltaTime * RotationSpeed);
        Vector3 moveDir = LastVelocity;
        waveForce = Vector4.Lerp(waveForce, WaveManager.GetForce(m_Pos), Time.deltaTime * 4f);
        // Wave push is divided by AvoidanceRadius, so larger ships drift less; the w channel,
        // which GetForce returns as 0, sets the height.
        moveDir += (Vector3)waveForce / AvoidanceRadius;
        m_Pos += moveDir * Speed * Time.fixedDeltaTime;
        m_Pos.y = waveForce.w;
        // Skipped for a zero heading so the previous rotation is kept.
        if(LastVelocity.sqrMagnitude != 0f) {
            m_Rot = Quaternion.LookRotation(LastVelocity, Vector3.up);
        }
    }

    private void Update()
    {
        if (Sinking) {
            Vector3 mypos = transform.position;
            mypos.y -= 1f;

            // Destroys the ship once the top of its collider bounds sinks below the bottom of the
            // player bounds.
            if(coll.ClosestPointOnBounds(reference).y < bound.min.y) {
                Destroy(gameObject);
            }

            transform.position = Vector3.Lerp(transform.position, mypos, Time.deltaTime * 1f);

            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(LastVelocity, Vector3.right), Time.deltaTime * 2f);
        } else {
            transform.position = Vector3.Lerp(transform.position, m_Pos, Time.deltaTime * 30);
            transform.rotation = Quaternion.Lerp(transform.rotation, m_Rot, Time.deltaTime * 30);
        }
    }
}
