/*
 * Drives two Slot reels that choose and show a pair of endless attributes. On enable, after 0.1
 * seconds, it either rolls a new pair or replays the pair saved under EndlessAttributes. It plays
 * looping audio until a stop music message arrives.
 */
using UnityEngine;
using Broadcast;

public class SlotButton : MonoBehaviour
{
    public Slot slot1;
    public Slot slot2;
    public int Circle;
    public AudioSource audioSource;

    void OnEnable()
    {
        string schemeValue = GameRunningData.LoadData(Pref_Key.EndlessAttributes.ToString(), string.Empty);
        if (string.IsNullOrEmpty(schemeValue))
        {
            // Invoke looks the method up by name, so OnClick and SetSlotPos must keep these names.
            Invoke("OnClick", 0.1f);
        }
        else
        {
            Invoke("SetSlotPos", 0.1f);
        }
        // Audio plays only when the sound volume is at least 0.5.
        if (GameRunningData.Instance.soundVolume < 0.5f)
        {
            audioSource.Stop();
        }
        else
        {
            audioSource.Play();
        }

        // A Slot finishing its scroll broadcasts this message, so the first reel to stop ends the
        // music.
        BroadcastMsg.Instance.AddListener(MSG_HUD.STOP_SLOT_MUSIC.ToString(), StopM);
    }

    void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.STOP_SLOT_MUSIC.ToString(), StopM);
        StopM();
    }
    void StopM()
    {
        if(GameRunningData.Instance.soundVolume > 0.5f)
        {
            audioSource.Stop();
        }
    }
    void OnClick()
    {
        // The upper bound of the integer Random.Range is exclusive, so the scheme is 1, 2 or 3.
        // Each scheme picks two different results out of 1 to 3.
        int scheme = Random.Range(1, 4);
        string schemeValue = string.Empty;
        switch (scheme)
        {
            case 1:
                slot1.StartScroll(2, Circle);
                slot2.StartScroll(3, Circle);
                schemeValue = "2,3";
                break;
            case 2:
                slot1.StartScroll(1, Circle);
                slot2.StartScroll(3, Circle);
                schemeValue = "1,3";
                break;
            case 3:
                slot1.StartScroll(1, Circle);
                slot2.StartScroll(2, Circle);
                schemeValue = "1,2";
                break;
        }
        GameRunningData.SaveData(Pref_Key.EndlessAttributes.ToString(), schemeValue);
    }
    public void SetSlotPos()
    {
        string schemeValue = GameRunningData.LoadData(Pref_Key.EndlessAttributes.ToString(), string.Empty);
        int[] scheme = Util.GetIntArrayFromString(schemeValue, ',');
        // Replays the saved pair only when the stored string parses to exactly two values.
        if (scheme.Length == 2)
        {
            slot1.StartScroll(scheme[0], Circle);
            slot2.StartScroll(scheme[1], Circle);
        }
    }
}
