/*
 * Turns a press on a joystick sprite into a direction. While it is held, the touch or set screen
 * position is converted to world space and measured from the joystick's centre. The direction is
 * then filtered by locks and dead zones, capped at length 1, used to move and rotate the knob, and
 * written to SimInput under axisX and axisY. Releasing or disabling zeroes the direction and both
 * axes.
 */
using System;
using UnityEngine;

public class VirtualJoystick : MonoBehaviour
{
	public string axisX = "Horizontal";
	public string axisY = "Vertical";
	
	public float knobMoveScale = 1;
	
	public Camera _camera;
	
	public GameObject knob;
	
	public bool alwaysShowKnob;
	
	public Sprite PressSprite;
	public Sprite ReleaseSprite;
	
	bool _isPressing;
	Vector3 _holdPosition;
	
	Vector3 _dir;	//摇杆方向
	
	public bool lockX;	//是否锁定某个方向
	public bool lockY;
	
	//最小走动距离，摇杆方向各分量的绝对值小于该值，则不走动
	public float deadX;
	public float deadY;
	
	float _knobInitAngle;//摇杆初始角度
	
	UICamera.MouseOrTouch _touch;
	
	public bool IsPressing
	{
		get
		{
			return _isPressing;
		}
	}
	
	public Vector3 Dir
	{
		get
		{
			return _dir;
		}
	}
	
	void Start()
	{
		_knobInitAngle = knob.transform.localRotation.eulerAngles.z;
		Release();
	}
	
	void OnDisable()
	{
		Release();
	}
	
	void Update()
	{
		if(!_isPressing)
			return;
		
		if(_touch != null)
		{
			_holdPosition = _touch.pos;
		}
		
		Vector3 holdPosition3 = _camera.ScreenToWorldPoint(_holdPosition);
		// An offset of 0.1 right and 0.05 up becomes (0.4, 0.2). With deadX and deadY of 0.1 both
		// parts stay, and the length 0.45 is below 1, so no scaling follows.
		_dir = (holdPosition3 - transform.position) * 4;
		_dir.z = 0;
		
		if(lockX || Mathf.Abs(_dir.x) < deadX)
		{
			_dir.x = 0;
		}
		
		if(lockY || Mathf.Abs(_dir.y) < deadY)
		{
			_dir.y = 0;
		}
		
		if(_dir.magnitude > 1)
		{
			_dir.Normalize();
		}
		
		knob.transform.localPosition = _dir * knobMoveScale;
		
		// A zero direction gives an Atan2 of 0, so the knob keeps its starting angle.
		float angle = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg + _knobInitAngle;
		knob.transform.localRotation = Quaternion.AngleAxis(angle,Vector3.forward);
		
		SimInput.SetAxis(axisX, _dir.x);
		SimInput.SetAxis(axisY, _dir.y);
	}
	
	public void SetHoldPosition(Vector3 value)
	{
		_holdPosition = value;
	}
	
	public void Hold()
	{
		_isPressing = true;
		
		GetComponent<UI2DSprite>().nextSprite = PressSprite;
		
		if(!alwaysShowKnob)
			knob.SetActive(true);
	}
	
	public void Release()
	{
		_isPressing = false;
		
		GetComponent<UI2DSprite>().nextSprite = ReleaseSprite;
		
		if(!alwaysShowKnob)
			knob.SetActive(false);
		else
			knob.transform.localPosition = Vector3.zero;
		_dir = Vector3.zero;
		SimInput.SetAxis(axisX, 0);
		SimInput.SetAxis(axisY, 0);
	}
	
	
	void OnPress(bool isDown)
	{
		if(isDown)
		{
			Hold();
			_touch = UICamera.currentTouch;
		}
		else
		{
			Release();
			_touch = null;
		}
	}
}
