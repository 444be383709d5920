/*
 * Registers itself in ShipGen's Repulsors list while enabled and removes itself when disabled, if
 * a ShipGen exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipRepulsor : MonoBehaviour
{
    public float Radius = 10f;

    public void OnEnable() {
        if (ShipGen.Instance) {
            ShipGen.Instance.Repulsors.Add(this);
        }
    }

    public void OnDisable() {
        if (ShipGen.Instance) {
            ShipGen.Instance.Repulsors.Remove(this);
        }
    }
}
