/*
 * Draws a scaled, orientation-rotated IMGUI button over a 640x1136 portrait reference layout and
 * serves as a base class whose subclasses call Start and then SetIsGame. Start fixes the scale
 * matrix once, OnGUI refreshes the rotation angle each frame, and BtnPoint turns each button by
 * that angle around the button's centre before it is drawn. The isGame flag is static, so every
 * Button subclass shares it and the last SetIsGame call decides whether the button appears.
 */
using UnityEngine;

public class Button : MonoBehaviour 
{
	private float m_fScreenWidth;
	private float m_fScreenHeight;
	private float m_fScaleWidth;
	private float m_fScaleHeight;

	protected GUISkin m_UIskin;

	private Rect button_rect;

	private static bool isGame;

	private float m_angle;
	private Matrix4x4 m_matrix;
	protected virtual void  Start()
	{
		m_fScreenWidth =640;
		m_fScreenHeight =1136;
		
		// Scale is taken once in Start, so a later resolution change is not picked up; a 1280-wide
		// screen gives 1280/640 = 2.
		m_fScaleWidth =Screen.width /m_fScreenWidth;
		m_fScaleHeight =Screen.height /m_fScreenHeight;

        this.m_UIskin = Resources.Load("UIImage/basketball(ui)/GameButton") as GUISkin;

		m_angle=0;
		m_matrix=Matrix4x4.TRS(new Vector3(0,0,0),Quaternion.identity,new Vector3(m_fScaleWidth,m_fScaleHeight,1));

		button_rect=new Rect();
	}
	public void SetIsGame(bool state)
	{
		isGame=state;
	}
	protected void OnGUI()
    {
		FreshButtonAngle();

        GUI.skin = m_UIskin;

		GUI.matrix = m_matrix;


		// When isGame is set nothing is drawn; otherwise the button appears only while
		// ARGUIManarge.isCmaera_Front() returns false.
		if(isGame)
		{

		}
		else
		{
            if (ARGUIManarge.isCmaera_Front() == false)
		{
                if (GUI.Button(BtnPoint(450, 825, 150, 150), string.Empty, "game"))
			{
                    ARGUIManarge.isEndQA = true;
				Application.LoadLevel("03Game");
			}
				Debug.Log(Screen.orientation);
		}
		}
	}
	public Rect BtnPoint(float x,float y,int btnwight,int btnheight,bool isRotation=true)
	{
		// Pivot is the button centre in screen pixels: at scale 2, x 450 and width 150 give
		// (450+75)*2 = 1050; width/2 is integer division, so an odd width loses the half unit.
		float pivot_x=(x+btnwight/2)*m_fScaleWidth;
		float pivot_y=(y+btnheight/2)*m_fScaleHeight;

		// Resetting the matrix first keeps rotations from piling up across several BtnPoint calls
		// in one OnGUI pass.
		GUI.matrix=m_matrix;

		if(isRotation)
		GUIUtility.RotateAroundPivot(m_angle, new Vector2(pivot_x,pivot_y));

		// The rect stays in reference units because GUI.matrix applies the scale.
		button_rect.x=x;
		button_rect.y=y;
		button_rect.width=btnwight;
		button_rect.height=btnheight;

		return button_rect;
	}
//旋转UI的角度
	private void FreshButtonAngle()
	{
		// Face-up, face-down and unknown orientations match no case, so the previous angle is
		// kept.
		switch (Input.deviceOrientation) {
		case DeviceOrientation.Portrait:
			m_angle=0;
			break;
		case DeviceOrientation.PortraitUpsideDown:
			m_angle=180;
			break;
		case DeviceOrientation.LandscapeRight:
			m_angle=90;
			break;
		case DeviceOrientation.LandscapeLeft:
			m_angle=270;
			break;

		}

	}
}
