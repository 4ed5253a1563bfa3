/*
 * Turns a UI press into simulated input: a press writes true or value into SimInput under
 * axisName, and a release writes false or 0. buttonMode chooses between button and axis.
 */
using UnityEngine;

public class InputAxisButton : MonoBehaviour
{
	public string axisName;
	public bool buttonMode;
	
	Touch? touch;
	
	public float value = 1;
	bool _isButtonDown;
	
	public void SetTouch(Touch touch)
	{
		this.touch = touch;
	}
	
	public virtual void OnDisable()
	{
	}
	
	public virtual void OnEnable()
	{
	}
	
	public virtual void Update()
	{
		if (buttonMode)
		{
			// While the button is not held in button mode, the false state is rewritten every
			// frame.
			if(!_isButtonDown)
				Release();
		}
		
		if(touch.HasValue)
        {
            // The stored Touch is a copy, so this sees the phase given at the last SetTouch call.
            if(touch.Value.phase == TouchPhase.Canceled)
            {
                touch = null;
                Release();
            }
        }
	}
	
	public virtual void Press()
	{
		_isButtonDown = true;
		if (buttonMode)
			SimInput.SetButton(axisName, true);
		else
			SimInput.SetAxis(axisName, value);
	}
	
	public virtual void Release()
	{
		_isButtonDown = false;
		if (buttonMode)
			SimInput.SetButton(axisName, false);
		else
			SimInput.SetAxis(axisName, 0);
	}
	
	void OnPress(bool isDown)
	{
		if (isDown)
			Press();
		else
			Release();
	}
}
