using UnityEngine;


/// <summary>
/// 控制boy一直面对相机的类，实现广告牌效果  （将物体设置到Y0物体的子物体中，调整位置）
/// 调整物体在子物体中的缩放
/// 
/// </summary>
/// 
public class FlowerToCamera : MonoBehaviour {

    private Transform ARcamera;
    private Quaternion qua;
    private Vector3 cameraRect;
    private Vector3 n;
    
    // Use this for initialization
    void Start () {
        ARcamera = (Camera.main).transform;
    }

    void Update()
    {
        RotateToCamera(ARcamera.forward);            // boy面对相机    
    }

    /// <summary>
    /// 物体rotate，使其朝向相机方向
    /// </summary>
    /// <param name="ARvector"></param>
    private void RotateToCamera(Vector3 ARvector)
    {
        // Removing the part of the camera direction along the object's up axis leaves a flat
        // direction, so the object turns only about its up axis.
        n = Vector3.Dot(transform.up, ARvector) * transform.up;           //相机的方向向量在平录上的投影点  n
        cameraRect = ARvector - n;                                        //相机面对物体的方向向量
        qua = Quaternion.LookRotation(cameraRect, transform.up);    //Quaternion的API 差值
        // Turns at most 1080 degrees per second toward the target.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, qua, 1080 * Time.deltaTime);
    }
}
