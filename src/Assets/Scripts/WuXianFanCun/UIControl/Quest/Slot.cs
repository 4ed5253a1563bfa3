/*
 * Animates one reel of a slot display by moving Slot_Root vertically until it lands on a given
 * result. StartScroll sets the target distance, Update eases the reel toward it each frame, and
 * StopScroll ends the motion and broadcasts the stop music message.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class Slot : MonoBehaviour
{
    public List<SlotItem> m_SlotData;
    public int item_Space;
    public Transform Slot_Root;
    public bool scrollFlag;
    float scrollDistance;
    float scrollDistanceTemp;
    public int Result;
    public int scrollSpeedScale=15;

    void OnEnable()
    {
        scrollFlag = false;
    }

    void Update()
    {
        if (scrollFlag == true)
        {
            // Within the last five item heights the speed drops to a third. For example, with
            // item_Space 100 and the default scale of 15, the reel moves at 1500 units per second,
            // then 500 near the end.
            if (scrollDistanceTemp - scrollDistance < item_Space * 5)
            {
                scrollDistanceTemp -= item_Space * scrollSpeedScale * Time.deltaTime / 3;
            }
            else
            {
                scrollDistanceTemp -= item_Space * scrollSpeedScale * Time.deltaTime;
            }
            // Overshoot is clamped to the exact target so the reel lands on the result.
            if (scrollDistanceTemp < scrollDistance)
            {
                scrollDistanceTemp = scrollDistance;
                StopScroll();
            }
            SlotUIGridPos(Slot_Root, scrollDistanceTemp);
        }
    }

    void SlotUIGridPos(Transform transform, float Increment)
    {
        Vector3 pos = transform.localPosition;
        // The C# remainder keeps the sign of the dividend, so the position wraps within one strip
        // length. For example, with 3 items of 100, -1700 becomes -200.
        pos.y = Increment % (m_SlotData.Count * item_Space);
        transform.localPosition = pos;
    }

    public void StartScroll(int Result, int round)
    {
        if (scrollFlag)
        {
            return;
        }
        scrollDistanceTemp = Slot_Root.localPosition.y;
        // Each round adds three item heights to the travel. For example, result 2 with round 5 and
        // item_Space 100 targets -1700.
        scrollDistance = -(Result + 3*round) * item_Space;
        scrollFlag = true;
    }

    public void SetPos(int Result)
    {
        // Places the reel directly at the result plus one round, with no animation.
        scrollDistance = -(Result + 3) * item_Space;
        SlotUIGridPos(Slot_Root, scrollDistance);
    }

    public void StopScroll()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.STOP_SLOT_MUSIC.ToString());
        scrollFlag = false;
    } 
}
