/*
 * Event argument naming an orb by ID, with its type and a requested display change.
 */
using System;


public class OnOrbUIUpdateArgs : EventArgs
{

    public enum OrderList
    {
        GoDiscovered,
        GoCovered,
        GoDisabled,
        Reset,
    }

    public int OrbID;
    public OrderList Order;
    public TypeList Type;
}
