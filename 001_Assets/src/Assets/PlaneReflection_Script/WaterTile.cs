using UnityEngine;

/// <summary>
/// Water tile.
/// Used for reflection and refraction clip plane control.
/// </summary>
[ExecuteInEditMode]
public class WaterTile : MonoBehaviour
{
    public PlanarReflection reflection;			// planar reflection script reference
    public WaterBase waterBase;					// water base script reference


    // start
    public void Start()
    {
        AcquireComponents();
    }
	
    // aquire components
    private void AcquireComponents()
    {
        // Lookup runs only when the field is unset, so a reference assigned in the Inspector is
        // kept. A tile with no parent searches its own object.
        if (!reflection)
        {
            if (transform.parent)
            {
                reflection = transform.parent.GetComponent<PlanarReflection>();
            }
            else
            {
                reflection = transform.GetComponent<PlanarReflection>();
            }
        }
		
        if (!waterBase)
        {
            if (transform.parent)
            {
                waterBase = transform.parent.GetComponent<WaterBase>();
            }
            else
            {
                waterBase = transform.GetComponent<WaterBase>();
            }
        }

    }

    // Called when visible.
    public void OnWillRenderObject()
    {
        if (reflection)
        {
            // This runs once for each camera that renders the tile, and Camera.current is that
            // camera.
            reflection.WaterTileBeingRendered(transform, Camera.current);
        }


        if (waterBase)
        {
            waterBase.WaterTileBeingRendered(transform, Camera.current);
        }
    }

}
