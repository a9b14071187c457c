/*
 * Draws one IMGUI button that is laid out for a 1136x640 landscape reference, scaled to the real
 * screen each frame, and loads the ARScene level when clicked.
 */
using UnityEngine;

public class GameButton : MonoBehaviour 
{
	private float m_fScreenWidth;
	private float m_fScreenHeight;
	
	private float m_fScaleWidth;
	private float m_fScaleHeight;
	
	private GUISkin m_UIskin;
	
	private Rect button_rect;

	
	
	protected void  Start()
	{
		m_fScreenWidth =1136;
		m_fScreenHeight =640;
		
		m_fScaleWidth =Screen.width /m_fScreenWidth;
		m_fScaleHeight =Screen.height /m_fScreenHeight;

         m_UIskin = Resources.Load("UIImage/basketball(ui)/GameButton") as GUISkin;
		
		// Reference units: on a 2272x1280 screen the scale of 2 places it at pixel (1816, 1000),
		// 192 wide.
		button_rect=new Rect(908,500,96, 96);
	}
	
	protected void OnGUI()
	{
		GUI.skin=m_UIskin;

		GUI.matrix=Matrix4x4.TRS(new Vector3(0,0,0),Quaternion.identity,new Vector3(m_fScaleWidth,m_fScaleHeight,1));
		

		
		if(GUI.Button(button_rect, string.Empty,"normal"))
		{

            Application.LoadLevel("ARScene");
		}
	}
}
