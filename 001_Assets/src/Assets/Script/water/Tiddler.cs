/*
 * Small prey fish that wanders to random destinations at slow speed, playing "Take 001" every
 * frame.
 */
using UnityEngine;

public class Tiddler : Fish
{
    public override void InitFish()
    {
        base.InitFish();
    }

    public override void FishControl()
    {
        SetDestination();
		Move(0.15f, 60f);
        fish_ani.wrapMode = WrapMode.PingPong;
        fish_ani.CrossFade("Take 001");
    }

}
