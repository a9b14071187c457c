/*
 * Holds a two-state signal that Car instances read through GetLightsState. The signal flips on a
 * mouse click that hits the given layer or on the parent ImageEvent's change event, and each flip
 * recolours the renderer's second and third materials so that one is lit and the other is white.
 */
using UnityEngine;
using Qualcomm.Vuforia.UnityExtensions;

public class TrafficLights : MonoBehaviour,ControlInterface
{
    private GameObject trafficLights;
    private bool isGreen;
    private Material red;
    private Material green;

    public LayerMask layer;
    private Ray ray;
    void Start()
    {
        // Starts green, but the materials are not recoloured until the first flip.
        isGreen = true;
        trafficLights = this.gameObject;

        red = trafficLights.GetComponent<Renderer>().materials[1];
        green = trafficLights.GetComponent<Renderer>().materials[2];

        InitControl();
    }
    public void InitControl()
    {
        // Without a parent there is no ImageEvent to register with, so only clicks toggle the
        // light.
        if (transform.parent != null)
        {
            this.gameObject.GetComponentInParent<ImageEvent>().m_change = this;
        }
    }

    public void ChangeImageFindEvent()
    {
        Activition();
    }
    void Update()
    {
        Touch();
    }
    private void Touch()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Any hit within 1000 units on the layer toggles the light, whichever collider was
            // hit.
            if (Physics.Raycast(ray, 1000, layer))
            {
                Activition();
            }
        }
    }
   
    public void Activition()
    {
        // Colours follow the state being entered: leaving green lights red and whitens green.
        if (isGreen)
        {
            red.color = Color.red;
            green.color = Color.white;
        }
        else
        {
            red.color = Color.white;
            green.color = Color.green;
        }
        isGreen = !isGreen;
    }

    public bool GetLightsState()
    {
        return isGreen;
    }
}
