// Replacement of NGUI's input side (written for this project, not NGUI's code): UICamera.Notify delivers a touch
// message (OnClick, OnPress, ...) to an object, as NGUI's event system does after its raycast; the host sets
// currentTouch. UIButton runs its onClick list on OnClick, UIEventTrigger its onPress list on a press.
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/UI/NGUI Event System (UICamera)")]
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        /// <summary>Screen position of the touch, in pixels.</summary>
        public Vector2 pos;
    }

    /// <summary>The touch being processed; the host sets it before notifying a press and moves its pos while dragging.</summary>
    public static MouseOrTouch currentTouch;

    /// <summary>Sends the message to the object's components, if the object is active.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

[AddComponentMenu("NGUI/Interaction/Event Trigger")]
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();

    private void OnPress(bool pressed)
    {
        if (pressed) EventDelegate.Execute(onPress);
    }
}
