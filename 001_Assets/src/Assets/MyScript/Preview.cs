/*
 * Shows one of several preview models at a time, spins it with a one-finger horizontal drag, and
 * draws left, right and back buttons in a 640×1136 layout scaled to the screen. The arrow buttons
 * step the index through SetCurrentModel, which wraps it and switches the active model.
 */
using UnityEngine;

public class Preview : MonoBehaviour {
	public Transform[] preModel;
	private Transform currentModel;
	private int current;
	private Vector3 delta;
	
	private float m_fScreenWidth;
	private float m_fScreenHeight;
	private float m_fScaleWidth;
	private float m_fScaleHeight;
	private GUISkin m_UIskin;
	private Matrix4x4 m_matrix;
	
	// Use this for initialization
	void Start () {
		m_fScreenWidth = 640.0f;
		m_fScreenHeight = 1136.0f;
		
		m_fScaleWidth = Screen.width / m_fScreenWidth;
		m_fScaleHeight = Screen.height / m_fScreenHeight;
		
		m_UIskin = Resources.Load<GUISkin>("UIImage/TooleGUISkin");
		
		// Stretches the 640×1136 design coordinates used by the buttons to the real screen; on a
		// 1080×1920 screen both scales are about 1.69.
		m_matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(m_fScaleWidth, m_fScaleHeight, 1));
		
		delta = new Vector3(0, 0, 0);
		SetCurrentModel(0);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase==TouchPhase.Moved)
			{
				float x = Input.GetTouch(0).deltaPosition.x;
				float y = Input.GetTouch(0).deltaPosition.y;
				// Only yaw changes, because delta's x and z stay 0: a 12-pixel drag to the right
				// subtracts 12 degrees from the y angle.
				delta.y = -Input.GetTouch(0).deltaPosition.x;
				currentModel.eulerAngles+=delta;
			}
		}
	}
	
	void OnGUI(){
		GUI.skin = m_UIskin;
		GUI.matrix = m_matrix;
		if (GUI.Button(new Rect(40 ,950, 100, 100), string.Empty, "HelpLetfBtn")) {
			current--;
			SetCurrentModel(current);
		}
		if (GUI.Button(new Rect(500 ,950, 100, 100), string.Empty, "HelpRightBtn")) {
			current++;
			SetCurrentModel(current);
		}
		if(GUI.Button(new Rect(506, 43, 88, 92), string.Empty, "HelpBackBtn")){
			Application.LoadLevel("UIScene");
		}
	}
	
	private void SetCurrentModel(int c){
		// Wraps any index into range; with three models, -1 becomes 2 and 3 becomes 0.
		while(c<0)
			c += preModel.Length;
		current = c%preModel.Length;
		foreach(Transform trans in preModel)
			trans.gameObject.SetActive(false);
		preModel[current].gameObject.SetActive(true);
		currentModel = preModel[current];
	}
}
