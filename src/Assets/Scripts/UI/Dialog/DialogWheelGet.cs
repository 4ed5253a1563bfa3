/*
 * Shows a single reward item in a dialog. Show rebuilds the icon from a pooled big-wheel item
 * prefab and sets the count label. The OK button then opens the mail panel, on the level of
 * whichever panel is currently the parent.
 */
using System;
using UnityEngine;

public class DialogWheelGet : DialogBean
{
    public Transform iconRoot;

    public UILabel countText;

    public void Show(SlotData itemData)
    {
        // Clears the previous icon so that repeated Show calls leave only one.
        iconRoot.DestroyAllChild();

        Transform iconTran;
        iconTran = PoolManager.Instance.BorrowResource(PoolManager.BigWheelItemFilePath).transform;

        iconRoot.AttachChild(iconTran, false);
        iconTran.localPosition = Vector3.zero;
        iconTran.localScale = Vector3.one;
        iconTran.GetComponent<ItemUIShow>().Init(itemData);
        if (itemData.Type == (int)Item_Type.ENERGY)
        {
            iconTran.FindChild("Root/" + itemData.Type).SetChildActive("Root");
    }

        // An Amount of 3 displays "x3".
        countText.text = "x" + itemData.Amount;
}

    public override void OnOkClick()
{

        base.OnOkClick();
    // When the main level panel is open, every HUD is closed back to main before the mail panel
    // opens on that level; otherwise the mail panel opens on the big wheel's level.
    if (HudManager.Instance.GetOpenHud(HudType.Level_PanelMain) != null)
    {
        GameUIControler.m_pIns.CloseAllHudToMain();
        HudManager.Instance.OpenHud(HudType.PanelMail, true, HudType.Level_PanelMain, true);
    }
    else
    {
        HudManager.Instance.OpenHud(HudType.PanelMail, true, HudType.PanelBig_Wheel, true);
    }
}
}
