/*
 * Ties a Steam client's lifetime to this component, creating it on enable and disposing it on
 * disable; an invalid client is disposed and an exception thrown.
 */
using System;
using UnityEngine;
using Facepunch.Steamworks;

public class FacepunchSteamworksTest : MonoBehaviour
{
    private Client steamClient;

    private void OnEnable()
    {
        steamClient = new Client(480);
        if (!steamClient.IsValid)
        {
            steamClient.Dispose();
            throw new Exception("-???-");
        }
    }

    private void OnDisable()
    {
        if (steamClient != null)
        {
            steamClient.Dispose();
            // Nulling the field makes a later disable skip disposal.
            steamClient = null;
        }
    }
}
