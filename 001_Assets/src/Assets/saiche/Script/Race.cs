/*
 * Base for the game scripts, holding isGame and level. LevelUp, called once per frame, raises the
 * level every ten seconds and calls LevelUpEvent, which also fires once when level-zero timing
 * starts.
 */
using UnityEngine;

public abstract class Race:MonoBehaviour
{
    protected bool isGame;
    float gameTime;   //用于计算时间
    protected int level;


    public virtual void SetIsGame(bool state) 
    {
        isGame = state;
        gameTime = 0;
        level = 0;
    }

    public void  LevelUp() 
    {
        gameTime += Time.deltaTime;
        if (gameTime>=10)
        {
            gameTime = 0;
            level++;
            LevelUpEvent();
        }
        if (level==0 && gameTime<=Time.deltaTime)   //0级只在开始时触发一次
        {
            LevelUpEvent();
        }
    }

    public virtual void LevelUpEvent() 
    {
        
    }
}
