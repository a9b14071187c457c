/*
 * Scrolls a runway backward along its local z axis to make the aircraft appear to move, driven by
 * the state that the aircraft broadcasts. During takeoff the speed increases in steps as z falls;
 * past -4 the runway wraps to z 5.8, hides its "paodao001" child and goes idle. During landing it
 * moves back from the far end and slows in steps until it stops at z 0. A reset snaps it to z 0 on
 * the ground.
 */
using UnityEngine;

public class Paodao : Jichang {
    private Transform paodao;
    private Transform parent;
    /// <summary>
    /// The aircraft's x scale divided by 100, recomputed every frame so the scroll speed follows
    /// the model's size.
    /// </summary>
    protected float globalScale;

	// Use this for initialization
	void Start () {

    paodao = transform;
    parent = paodao.parent.parent;

	}
	// Update is called once per frame
	void Update () {
        // For example, an aircraft with lossyScale.x 1 gives 0.01, so the 30 step moves 0.3 units
        // per second.
        globalScale = GameObject.FindGameObjectWithTag("Feiji").transform.lossyScale.x/100;
        switch (state) {
            case FeijiState.inTheAir: Qifei(); break;
            case FeijiState.onTheGround: Jiangluo(); break;
            // Reset is a one-frame state: it zeroes the position and hands over to onTheGround.
            case FeijiState.reset: paodao.localPosition = Vector3.zero; state = FeijiState.onTheGround; break;
        }
    }

    public void Qifei() {
        // The speed factor rises from 30 through 32, 35, 39, 44 and 50 to 55 in 0.3-wide bands of
        // z. Each if re-reads the position after the step before it, so a frame that crosses a
        // band edge moves once in each band.
        if (paodao.localPosition.z > -0.3f)//根据位置有步骤的改变持续去掉，使动画更自然
        paodao.Translate(Vector3.back * Time.deltaTime * 30f*globalScale);
        if (paodao.localPosition.z <= (-0.3))
            if(paodao.localPosition.z>-0.6)
                paodao.Translate(Vector3.back * Time.deltaTime * 32f * globalScale);
        if (paodao.localPosition.z <= (-0.6))
            if (paodao.localPosition.z > (-0.9))
                paodao.Translate(Vector3.back * Time.deltaTime * 35f * globalScale);
        if (paodao.localPosition.z <= (-0.9))
            if (paodao.localPosition.z > (-1.2))
                paodao.Translate(Vector3.back *Time.deltaTime *39f * globalScale);
        if (paodao.localPosition.z <= (-1.2))
            if (paodao.localPosition.z > (-1.5))
                paodao.Translate(Vector3.back * Time.deltaTime * 44f * globalScale);
        if (paodao.localPosition.z <= (-1.5))
            if (paodao.localPosition.z > (-1.8))
                paodao.Translate(Vector3.back * Time.deltaTime * 50f * globalScale);
        if (paodao.localPosition.z <= (-1.8))
            paodao.Translate(Vector3.back * Time.deltaTime * 55f * globalScale);
        // Past -4 the runway jumps to z 5.8, which is the start of the landing scroll.
        if (paodao.localPosition.z <= -4)
        {
            paodao.localPosition = new Vector3(paodao.localPosition.x,paodao.localPosition.y,5.8f);
            paodao.FindChild("paodao001").gameObject.SetActive(false);
            state = FeijiState.idle;
        }

    }
    /// <summary>
    /// Decelerates from factor 50 through 40 and 30 to 25 as z falls toward 0. At or below 0 the
    /// factor is 0, so the runway stays put.
    /// </summary>
    public void Jiangluo()
    {
        //后退
        Debug.Log(paodao.localPosition.z);
        if (paodao.localPosition.z > (1.8f))
            paodao.Translate(Vector3.back * Time.deltaTime * 50f*globalScale);
        if (paodao.localPosition.z <= (1.8f))
            if (paodao.localPosition.z > (1.2f))
                paodao.Translate(Vector3.back * Time.deltaTime *40f*globalScale);
        if (paodao.localPosition.z <= (1.2f))
            if (paodao.localPosition.z > (0.4f))
                paodao.Translate(Vector3.back * Time.deltaTime *30f*globalScale);
        if (paodao.localPosition.z <= (0.4f))
            if (paodao.localPosition.z > (0f))
                paodao.Translate(Vector3.back * Time.deltaTime *25f * globalScale);
        if (paodao.localPosition.z <= (0f))
            paodao.Translate(Vector3.back * Time.deltaTime *0f * globalScale);

    }


    /// <summary>
    /// Any broadcast state re-shows the "paodao001" child, which the takeoff scroll hid when it
    /// wrapped.
    /// </summary>
    public override void SetState(FeijiState state) {

        this.state = state;
        paodao.FindChild("paodao001").gameObject.SetActive(true); //如果是飞机发来消息则激活
    }
    }
