/*
 * Shows the object, then either the numeric level label or the max marker. The label appears when
 * the level from Util.GetWeaponHeroLevelID is below max, and the marker when it is at or above
 * max.
 */
using UnityEngine;

public class WeaponLevel : MonoBehaviour {

    public GameObject maxFlag;
    public UILabel level;

	void Start () {
	
	}

    public void UpdateLevel(int weaponID,int max)
    {
        gameObject.SetActive(true);
        int currentLevel = Util.GetWeaponHeroLevelID(weaponID);
        if (currentLevel < max)
        {
            level.gameObject.SetActive(true);
            maxFlag.SetActive(false);
            level.text = currentLevel.ToString();
        }
        else
        {
            level.gameObject.SetActive(false);
            maxFlag.SetActive(true);
        }
            
    }
}
