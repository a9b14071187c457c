/*
 * Plays the "zuoyou" animation at half speed while the Lanqiu-tagged object reports game mode, and
 * "daiji" otherwise, checking that state every frame.
 */
using UnityEngine;

public class Lanban : MonoBehaviour {

    private Animation lanban_animation;
    private Lanqiu lanqiu;

    void Start()
    {
        lanban_animation = this.GetComponent<Animation>();
        lanban_animation["zuoyou"].speed = 0.5f;
        lanqiu = GameObject.FindGameObjectWithTag("Lanqiu").GetComponent<Lanqiu>();
    }

    void Update()
    {
        if (lanqiu.GameState())
        {
            lanban_animation.Play("zuoyou");
        }else{
            lanban_animation.Play("daiji");
        }
    }
}
