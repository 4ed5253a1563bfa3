/*
 * A life bar that scales the life transform along x by a 0 to 1 ratio, mirrors every update to an
 * optional subsidiary bar, and shows the attribute icon child named after the defence type.
 */
using UnityEngine;

public class LifeBar : MonoBehaviour
{
	public Transform life;
	public Transform AttributeRestraint;
	
	public LifeBar subsidiaryLifebar;
	
	public int type;
	
	public virtual void Init(int defenceType)
	{
		gameObject.SetActive(true);
		
		if(AttributeRestraint == null)
		{
			AttributeRestraint = transform.Find("AttributeRestraint");
		}
		
		UpdateAttribute(defenceType);
		
		UpdateLifeBar(1);
	}
	
	public virtual void UpdateAttribute(int defenceType)
	{
		if(AttributeRestraint != null)
		{
			TransformExtension.SetChildActive(AttributeRestraint, defenceType.ToString());
		}
		
	}
	
	public virtual void UpdateLifeBar(float lifeScale)
	{
		// Updating a bar that HideBlood hid shows it again.
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		Vector3 ltemp = life.localScale;
		ltemp.x = Mathf.Clamp(lifeScale, 0, 1);
		life.localScale = ltemp;
		
		if(subsidiaryLifebar != null)
		{
			// The unclamped ratio is passed on, and a LifeBar subsidiary clamps it itself, so 1.3
			// becomes 1 in both bars.
			subsidiaryLifebar.UpdateLifeBar(lifeScale);
		}
	}
	
	public virtual void HideBlood()
	{
		gameObject.SetActive(false);
	}
	
}
