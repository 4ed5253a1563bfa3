/*
 * Base MonoBehaviour for UI windows tied to a HudBase. Unity's enable and disable events call the
 * AddListener and RemoveListener hooks, so subclasses handle messages only while shown. CloseOwn
 * closes the owning hud through HudManager.
 */
using UnityEngine;

public class BaseWin : MonoBehaviour 
{
    public HudBase _hudBase;
    public HudBase HudBase
    {
        get { return _hudBase; }
        set { _hudBase = value; }
    }

    public virtual void Init()
    {
    }
    public virtual void AddListener() { }
    public virtual void RemoveListener() { }
    public virtual void OnEnable()
    {
        AddListener();
    }
    public virtual void OnDisable()
    {
        RemoveListener();
    }
    public virtual void GoTo(string[] paramss)
    {
    }

    public virtual void CloseOwn()
    {         
        if (_hudBase.hcd != null)
        {
            AudioManager.PlaySound(_hudBase.hcd.CloseSound);
        }

		HudManager.Instance.CloseHud(_hudBase.HudType,true);
       
    }
}
