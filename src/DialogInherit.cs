/*
 * A warning dialog shown before a weapon inheritance. It shows both weapons and a tip naming the
 * inherited weapon, then runs the stored callback on OK.
 */
using UnityEngine;

public class DialogInherit : DialogBean
{
    /// <summary>
    /// Replaced on each ShowInheritWarn call.
    /// </summary>
    System.Action OnOkCallback;

    public void ShowInheritWarn(int baseWeaponId, int inheritWeaponId, System.Action _OnOkCallback = null)
    {
        OnOkCallback = _OnOkCallback;

        WeaponData baseWeaponData = DataManager.GetBaseWeaponData(baseWeaponId);
        WeaponData weaponData = DataManager.GetBaseWeaponData(inheritWeaponId);

        for (int i = 0; i < root.childCount; i++)
        {
            GameObject child = root.GetChild(i).gameObject;
            if (child.name.Equals("WeaponItem1"))
            {
                // WeaponItem1 gets the inherit weapon and WeaponItem2 gets the base weapon, the
                // reverse of the parameter order.
                child.GetComponent<WeaponItemScript_PanelHero>().Init(weaponData, 0, null);
            }
            else if (child.name.Equals("WeaponItem2"))
            {
                child.GetComponent<WeaponItemScript_PanelHero>().Init(baseWeaponData, 1, null);
            }
            else if (child.name.Equals("Text2"))
            {
                child.GetComponent<UILabel>().text = string.Format(GlobalText.InheritWarn_weaponTip, weaponData.Name);
            }
        }
    }


    public override void OnOkClick()
    {
        // Base runs first, so the dialog is hidden and counted closed before the callback opens
        // anything else.
        base.OnOkClick();
        if (OnOkCallback != null)
        {
            OnOkCallback();
        }
    }
}
