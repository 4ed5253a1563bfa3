/*
 * Shows the "go" prompt for two seconds when SHOW_GO is broadcast, then blocks repeat prompts
 * during a cooldown.
 */
using UnityEngine;

public class BattleGo : MonoBehaviour {

    private float coolDownTime = 0;
    private float coolDownTimeTemp = 0;

    private float stayTime = 0;
    private float stayTimeTemp = 0;

    public GameObject goObj;

    void Start()
    {
        goObj.SetActive(false);
    }

    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.SHOW_GO.ToString(), ShowGo);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SHOW_GO.ToString(), ShowGo);
    }
     
    public void ShowGo()
    {
        if (goObj.activeSelf)
        {
            return;
        }
        if (coolDownTimeTemp > 0)
        {
            return;
        }

        goObj.SetActive(true);
        AudioManager.PlaySound(AudioManager.GoFilePath, 0.1f, 1);
        stayTime = 2;
        stayTimeTemp = stayTime;
        coolDownTime = 6;
        coolDownTimeTemp = coolDownTime;
    }

    /// <summary>
    /// Clears the cooldown so the next ShowGo is accepted once the prompt is hidden. It does not
    /// hide the prompt itself.
    /// </summary>
    public void HideGo()
    {
        coolDownTimeTemp = 0;
    }

    void Update()
    {
        // The cooldown only counts down after the display time has run out. So a prompt stays 2
        // seconds, and the next one can appear about 8 seconds after the first.
        if (stayTimeTemp > 0)
        {
            stayTimeTemp -= Time.deltaTime;
        }
        else
        {
            goObj.SetActive(false);

            if (coolDownTimeTemp > 0)
            {
                coolDownTimeTemp -= Time.deltaTime;
            }
        }
    }
}
