/*
 * Holds the server entry shown by one row of the start view's server list.
 */
using UnityEngine;

public class ServiceItemScript : DNWindow
{
    public IPInfo ipInfo;

    public override void LGAwake()
    {
        base.LGAwake();
    }
}
