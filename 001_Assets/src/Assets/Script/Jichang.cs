/*
 * Shared base giving the aircraft and runway one FeijiState field, which
 * BroadcastMessage("SetState") updates.
 */
using UnityEngine;

public abstract class Jichang : MonoBehaviour {
    public enum FeijiState : int { idle, onTheGround, inTheAir, reset }
    public FeijiState state;
    protected float flyTime;
    public virtual void SetState(FeijiState state){
        this.state = state;
    }
}
