/*
 * Listens to a Vuforia trackable on the same GameObject. When the target is found, it enables the
 * child renderers and colliders and opens the ShowImage viewer; when the target is lost, it
 * disables them again. Losing the target does not close the viewer; only the viewer's back button
 * does.
 */
using UnityEngine;

public class ShowImageEvent : MonoBehaviour, Vuforia.ITrackableEventHandler {
	
	// Use this for initialization
	void Start () {
		mTrackableBehaviour = GetComponent<Vuforia.TrackableBehaviour>();
		if (mTrackableBehaviour)
		{
			// Registration is what makes Vuforia call OnTrackableStateChanged; if no
			// TrackableBehaviour is present, the script stays idle.
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}
	
	public void OnTrackableStateChanged(
		Vuforia.TrackableBehaviour.Status previousStatus, 
		Vuforia.TrackableBehaviour.Status newStatus)
	{
		// Any of these three states counts as found; every other status hides the content.
		if (newStatus == Vuforia.TrackableBehaviour.Status.DETECTED ||
			newStatus == Vuforia.TrackableBehaviour.Status.TRACKED ||
			newStatus == Vuforia.TrackableBehaviour.Status.EXTENDED_TRACKED)
		{
			OnTrackingFound();
		}
		else
		{
			OnTrackingLost();
		}
	}
	
	private Vuforia.TrackableBehaviour mTrackableBehaviour;
	
	private void OnTrackingFound()
	{
		// Passing true includes inactive children, so every child renderer and collider is
		// toggled.
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
		
		// Enable rendering:
		foreach (Renderer component in rendererComponents)
		component.enabled = true;
		
		// Enable colliders:
		foreach (Collider component in colliderComponents)
		component.enabled = true;
		
		Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
		
		//发现图片开始执行展示图片
		GetComponent<ShowImage>().StartShowImage();
	}
	
	private void OnTrackingLost()
	{
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
		
		// Disable rendering:
		foreach (Renderer component in rendererComponents)
		component.enabled = false;
		
		// Disable colliders:
		foreach (Collider component in colliderComponents)
		component.enabled = false;
		
		Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
	}
}
