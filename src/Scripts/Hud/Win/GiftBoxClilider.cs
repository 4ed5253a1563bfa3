/*
 * Enables each assigned 2D box collider, on every enable, only when its matching PGIAPManager
 * setting equals 1; an unassigned collider is skipped.
 */
using UnityEngine;

public class GiftBoxClilider : MonoBehaviour
{
	public BoxCollider2D box;
	public BoxCollider2D superBox;

	void OnEnable()
	{
		if(box != null){
			box.enabled = PGIAPManager.sharedInstance.GiftBoxClilider == 1;
		}
		if (superBox != null) {
			superBox.enabled = PGIAPManager.sharedInstance.SuperShowOpenGift == 1;
		}
	}
}
