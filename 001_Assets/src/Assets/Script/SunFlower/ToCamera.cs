/*
 * Turns this object toward the camera each frame, keeping the parent's up axis. It aligns with the
 * camera's forward direction when ARGUIManarge.isCmaera_Front() is true and with the opposite
 * direction otherwise, turning at most 360 degrees per second.
 */
using UnityEngine;

public class ToCamera : MonoBehaviour {

    private Transform ARcamera;
    private Quaternion qua;

	// Use this for initialization
	void Start () {
        ARcamera = Camera.main.transform;
	}

	// Update is called once per frame
	void Update () {

        //计算相机和物体的角度，判断是否是前端相机
        if (ARGUIManarge.isCmaera_Front())
        {
            qua = Quaternion.LookRotation(ARcamera.forward, transform.parent.up);
        }
        else
        {
            qua = Quaternion.LookRotation(-ARcamera.forward, transform.parent.up);
        }
        transform.rotation = Quaternion.RotateTowards(transform.rotation, qua, 360 * Time.deltaTime);
	}
}
