/*
 * Moves a scene and a plane in local y according to the inherited flight state. In the air, after
 * 4.5 s, they go from 0 toward -2.2 and -90 with the cloud playing. On the ground they go back
 * toward 0 and the cloud pauses near the top. Reset snaps both to the origin.
 */
using UnityEngine;

public class Changjing : Jichang
{
	private Transform changjing;
	public Transform plane;
	public ParticleSystem cloud;
	protected Vector3 nextPos;
	private float moveTime;
	
	// Use this for initialization
	void Start ()
	{
		changjing=transform;
		nextPos=changjing.localPosition;
		cloud.Pause();
	}

	void Update ()
	{
		switch (state)
		{
		case Jichang.FeijiState.inTheAir:
			moveTime+=Time.deltaTime;
			if (moveTime>=4.5f)
			{
				cloud.Play();
				Move(0,-2.2f,changjing);
				Move(0,-90,plane);
			}
			break;
		case Jichang.FeijiState.onTheGround:
			Move(-2.2f,0,changjing);
			Move(-90,0,plane);
			if (changjing.localPosition.y>=-0.5f)
			{
				cloud.Pause();
			}
			break;
		case Jichang.FeijiState.reset:
			changjing.localPosition=Vector3.zero;
			plane.localPosition=Vector3.zero;
			cloud.Pause();
			flyTime=50;
			state=Jichang.FeijiState.onTheGround;
			break;
		}
	}
	
	public void Move (float from , float to , Transform tra)
	{
		// Each call advances the shared flyTime, and Lerp clamps t, so motion ends once
		// flyTime*flyTime/40 reaches 1, near 6.3 s of accumulated calls. The shared nextPos also
		// gives the plane changjing's starting x and z.
		nextPos.y=Mathf.Lerp(from,to,flyTime*flyTime/40);
		tra.localPosition=nextPos;
		flyTime+=Time.deltaTime;
	}

	public override void SetState(Jichang.FeijiState state)
	{
		this.state=state;
		flyTime=0;
		moveTime=0;
	}

	
}
