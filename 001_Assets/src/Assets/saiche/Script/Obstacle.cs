/*
 * Moves an obstacle backwards each frame, scaled by its grandparent's x scale over 100, and hides
 * its renderer at local z -300. Objects named tree move only during a game.
 */
using UnityEngine;
using System;

public class Obstacle : Race
{
    public float moveSpeed;
    float globalScale;

    void Update()
    {
        if (name.Equals("tree"))
        {
            if (isGame)
            {
                Move();
            }
        }
        else
            Move();
        
        if (isGame)
        {
            LevelUp();
        }

    }


    public void Move()
    {
            globalScale = transform.parent.parent.lossyScale.x/100;
            transform.Translate(Vector3.back * moveSpeed * Time.deltaTime*globalScale);
            if (transform.localPosition.z<=-300)
            {
                Across();
            }
    }

    public virtual void Across() 
    {
        transform.GetComponent<Renderer>().enabled=false;
    }

    public void SetMoveSpeed(float speed)
    {
        moveSpeed = speed;
    }

    public override void LevelUpEvent()
    {
        // 100 plus 18 per level, for example 136 at level 2, overwriting any SetMoveSpeed value.
        moveSpeed = 100 + level * 18;
    }
}
