/*
 * End-of-level reward card that flips over to reveal or clear its item. Init stores the slot data
 * and sets the quality background and light. SlotResault flips the card to build the item view,
 * grants the item, plays a sound and attaches a GET animation, while DeletChild clears the card.
 * TweenFlop swaps the content at the halfway point of the flip.
 */
using UnityEngine;
using System;
using System.Collections;


public class EndSlotUI : MonoBehaviour
{	
	public bool isUse = false;
    public bool ScaleIng = false;

    private SlotData _slotData;
    public SlotData slotData { get { return _slotData; } set { _slotData = value; } }

    public Transform root;
    public Transform qualityLight;
    public Transform item_Transform;
    public Sprite[] qualitiesBg;
    public UI2DSprite spriteBg;
    private float scaleTemp = 0;
    private float speed = 800;

    void Start()
    {
        isUse = false;
        if (root == null)
        {
            root = transform;
        }
    }

    public void Init(SlotData slotData)
    {
        _slotData = slotData;
        if (_slotData == null)
        {
            return;
        }
        if (spriteBg != null)
        {
            // Quality is 1-based, so quality 1 uses qualitiesBg[0].
            spriteBg.sprite2D = qualitiesBg[slotData.Quality - 1];
        }
        if (qualityLight != null)
        {
            qualityLight.SetChildActive(slotData.Quality.ToString());
        }
    }

    void InitUI()
    {
        if (_slotData == null)
        {
            return;
        }
        EndItem item = new EndItem(_slotData);
        item.InitUI(item_Transform, root, 0);
    }


    //翻牌动画
    public IEnumerator TweenFlop(string mothodName,SlotData slotData=null)
    {
        // The slot data is replaced by the argument, which defaults to null.
        _slotData = slotData;
        float scaleTemp = 0;
        // Turns the root to 90 degrees about Y, edge-on, at 800 degrees per second of NGUI real
        // time, which takes about 0.11 s. It then swaps the content and turns back to 0.
        while (scaleTemp < 90)
        {
            root.localEulerAngles = new Vector3(0, scaleTemp, 0);
            scaleTemp += RealTime.deltaTime * speed;
            yield return new WaitForFixedUpdate();
        }
        // Only the names InitUI and DeletChild change the content; any other name just flips the
        // card.
        if(mothodName.Equals("InitUI"))
        {
            InitUI();
        }
        else if (mothodName.Equals("DeletChild"))
        {
            DeletChild();
        }
       

        scaleTemp = 90;
        while (scaleTemp > 0)
        {
            root.localEulerAngles = new Vector3(0, scaleTemp, 0);
            scaleTemp -= RealTime.deltaTime * speed;
            yield return new WaitForFixedUpdate();
        }
        root.localEulerAngles = new Vector3(0, 0, 0);
    }

	
	public void DeletChild()
	{
       if (root == null)
        {
            root = transform;
        }
        root.DestroyAllChild();
       
    	isUse = false;
        transform.DestroyChild("GETAnim");
	}

    public void SlotResault()
    {
        if (_slotData == null)
        {
            return;
        }
        
        StartCoroutine(TweenFlop("InitUI",_slotData));
        // The card is marked in use at once, before the flip ends; DeletChild clears the mark.
        isUse = true;
        
        EndItem item = new EndItem(_slotData);
        Util.GetItem(item.Type, item.ExtraData, item.Num);
        AudioManager.PlaySound(AudioManager.OpenFilePath, 0.1f, 1);

        Transform GETAnim = PoolManager.Instance.BorrowResource(PoolManager.GETAnimFilePath).transform;
        transform.AttachChild(GETAnim);
       
    }

}
