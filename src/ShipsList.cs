/*
 * Maps ship names to thruster parameters. Each ship has a preset built from two vectors, and
 * GetShipParameters picks one by name.
 */
using _Scripts;
using UnityEngine;

public class ShipsList
{
    public ShipThrusterParameters DefaultShip = new ShipThrusterParameters(new Vector3(0.7f, 1.59f, 0.9f), new Vector3(0f, 0.015f, -1.183f));
    public ShipThrusterParameters Strafer = new ShipThrusterParameters(new Vector3(1.25f, 1.4f, 1f), new Vector3(0f, 0f, -1.2f));
    public ShipThrusterParameters MatterCarrier = new ShipThrusterParameters(new Vector3(0.9f, 1.7f, 1f), new Vector3(0f, 0f, -1.2f));
    public ShipThrusterParameters MatterHarvester = new ShipThrusterParameters(new Vector3(1.7f, 1.1f, 1f), new Vector3(0f, -0.06f, -1.35f));
    public ShipThrusterParameters Explorer = new ShipThrusterParameters(new Vector3(0.9f, 3.3f, 1f), new Vector3(0f, 0f, -1.2f));

    public ShipThrusterParameters GetShipParameters(string shipName)
    {
        // Upper-casing makes matching case-insensitive, so "Matter Carrier" and "matter carrier"
        // both match; a null name throws.
        switch (shipName.ToUpper())
        {
            case "DEFAULT":
                return DefaultShip;
            case "STRAFER":
                return Strafer;
            case "MATTER CARRIER":
                return MatterCarrier;
            case "MATTER HARVESTER":
                return MatterHarvester;
            case "EXPLORER":
                return Explorer;
            // Any name not listed above falls back to the default ship.
            default:
                return DefaultShip;
        }
    }
}
