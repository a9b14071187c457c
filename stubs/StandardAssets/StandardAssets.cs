// Stands in for Unity's Standard Assets water scripts PlanarReflection and WaterBase: each records the tile and camera a WaterTile hands it.
using UnityEngine;

public abstract class WaterTileRecorder : MonoBehaviour
{
    public Transform lastTile;
    public Camera lastCamera;

    public void WaterTileBeingRendered(Transform tr, Camera currentCam)
    {
        if (tr == lastTile && currentCam == lastCamera) return;   // recorded when the tile or camera changes
        lastTile = tr;
        lastCamera = currentCam;
        Host.Record("water " + GetType().Name + ": tile " + (tr ? tr.name : "none") + " camera " + (currentCam ? currentCam.name : "none"));
    }
}

public class PlanarReflection : WaterTileRecorder { }

public class WaterBase : WaterTileRecorder { }
