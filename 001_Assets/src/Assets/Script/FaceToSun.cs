/*
 * Keeps a flower head turned toward the camera once its "Appear" animation is not playing. Face
 * compares how far the flower's facing and the camera direction tilt toward the local up axis, and
 * scrubs the "FaceToSun" clip forward or backward to close the gap. RotateToSun yaws the root
 * transform around the grandparent's up axis toward the camera. Both read ARvector, the camera
 * offset from the grandparent, which Update recomputes every frame.
 */
using UnityEngine;

public class FaceToSun : MonoBehaviour {

    public Transform transform001;
	public Transform transform001_008;
    private Transform ARcamera;
    private Vector3 ARvector;
	private Vector3 look;
	private Vector3 cameraRect;
    private Vector3 n;
    float current  ;
    private bool isBegin;
   

    void Start()
    {

        current = 1;
        ARcamera = Camera.main.transform;
    }


    void Update()
    {
        // Offset from the grandparent object to the camera, shared by Face and RotateToSun this
        // frame.
        ARvector = ARcamera.position - transform.parent.parent.position;

        if (!GetComponent<Animation>().IsPlaying("Appear"))
        {
            Face();
            RotateToSun(transform001_008, transform001,-transform001_008.forward);
        }
    }
    void Face() //转头，用于像相机四方向转动
    {
        //除去与背景平面垂直的向量来计算偏离相机的角度
		n = Vector3.Cross(transform.up, ARvector).normalized;
		// n is the unit normal of the plane spanned by the local up axis and the camera offset.
		// Removing the facing's component along n projects the facing into that plane.
		n = Vector3.Dot(n, -transform001_008.forward) * n;
		look = -transform001_008.forward - n;
		
		n = Vector3.Cross(transform.up, ARvector).normalized;
        n = Vector3.Dot(n, ARvector) * n;
		cameraRect = ARvector- n;


        // This is the difference of the two cosines to the up axis. For example, 0.5 - 0.3 = 0.2
        // exceeds 0.05, so the clip plays in reverse from current.
        float value = Vector3.Dot(look.normalized, transform.up) - Vector3.Dot(cameraRect.normalized, transform.up);
		if (value > 0.05f&&!GetComponent<Animation>().isPlaying)   //奇怪的bug，会导致循环的时候第一次触发错误，不管单次时没问题，
		{																					//也不是超出时间范围，目前判断为动画状态机错误
			// The speed sign picks the direction. Starting from current resumes from the pose
			// where the last stop left off.
			GetComponent<Animation>()["FaceToSun"].speed = -1; 
			GetComponent<Animation>()["FaceToSun"].normalizedTime = current;
			GetComponent<Animation>().Play("FaceToSun");
            
		}
        if (value <-0.1f && !GetComponent<Animation>().isPlaying) 
        {
            GetComponent<Animation>()["FaceToSun"].speed = 1;
            GetComponent<Animation>()["FaceToSun"].normalizedTime = current;
            GetComponent<Animation>().Play("FaceToSun");
        }
        // The dead band from -0.1 to 0.05 stops the clip so the head does not oscillate around the
        // target.
        if (value >= -0.1f && value <= 0.05f) 
        {
            // Endpoint times 0 and 1 are not stored, so current keeps the last pose that lay
            // inside the clip.
            if(GetComponent<Animation>()["FaceToSun"].normalizedTime!=0&&GetComponent<Animation>()["FaceToSun"].normalizedTime!=1)
            current = GetComponent<Animation>()["FaceToSun"].normalizedTime ;
            GetComponent<Animation>().Stop("FaceToSun");  
        }
    }

    /// <summary>
    /// Projects both the facing and the camera offset onto the plane perpendicular to the
    /// grandparent's up axis, then turns root toward the camera within that plane.
    /// </summary>
    void RotateToSun(Transform head, Transform root, Vector3 forward) //转身，主要用于视角边缘带的角度调整
    {                                                                //如果计算和相机正方向近似则无视
        
        n = transform.parent.parent.up;
        n = Vector3.Dot(n, forward) * n;
        look = forward - n;

        n = transform.parent.parent.up;
        n = Vector3.Dot(n, ARvector) * n;
        cameraRect = ARvector- n;

        // A cosine of 0.98 is about 11.5 degrees. Smaller misalignments are ignored, and a value
        // of exactly 0 also skips the turn.
        float value = Vector3.Dot(look.normalized, cameraRect.normalized);
        if (value < 0.98f && value != 0)

        {
            // Pins local x to 0 and z to -90 while keeping y, so the turn below starts from a
            // fixed tilt.
            root.localEulerAngles = new Vector3(0f, root.localEulerAngles.y, -90f);
            // Turns by at most 60 degrees per second toward the camera direction, using the
            // parent's up as the up vector.
            root.rotation = Quaternion.RotateTowards(root.rotation, Quaternion.LookRotation(cameraRect,transform.parent.up), 60 * Time.deltaTime);
        }

    }
}
