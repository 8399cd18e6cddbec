/*
 * Plain serializable data holder pairing an orb type and ID with a valid time and a rate.
 */
using UnityEngine;

[System.Serializable]
public class CAISaveOrbs {
    public TypeList type;
    public int orbID;
    public float validTime;
    public int rate;
}
