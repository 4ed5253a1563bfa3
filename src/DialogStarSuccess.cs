/*
 * A pop-up for a weapon or hero star result. Show clears the attach point and borrows the icon
 * prefab from PoolManager. It then fills in the stars, name and fighting value and picks the Get
 * or Star title. When autoClose is set, Update counts down 1.5 seconds of real time and then calls
 * OnCloseClick. OnCloseClick runs the stored callback before the base close.
 */
using UnityEngine;

public class DialogStarSuccess : DialogBean
{

    public Transform attachRoot;

    public Transform stars;
    public Transform starsBg;

    public UILabel fighting;
    public UILabel uiname;

    public Transform AttributeRestraint;

    /// <summary>
    /// Copied from showTimeLeft on every Show, so reopening the dialog starts a fresh 1.5 seconds.
    /// </summary>
    private float mShowTimeLeftTemp;

    private System.Action closeCallback;
    private bool mAutoClose;

    private bool isShowing;
    private float showTimeLeft = 1.5f;
    public void Show(bool isWeapon, bool get, int id, bool autoClose = true, System.Action _CloseCallback = null)
    {
        closeCallback = _CloseCallback;
        mAutoClose = autoClose;
        // Removes the previous icon before attaching a new one.
        attachRoot.DestroyAllChild();

        if (isWeapon)
        {
            var weaponData = DataManager.Weapons.GetObject(id);
            // The max star id is converted to a level id for the filled stars. The background
            // shows the maximum star count.
            int index = Util.GetCurMaxStarID(true, id);
            index = Util.GetWeaponHeroLevelID(index);
            stars.SetChildActiveForStar(index);
            starsBg.SetChildActiveForStar(Util.GetMaxStar(true, id));

            Transform weaponTransform = PoolManager.Instance.BorrowResource(weaponData.IconPrefab).transform;
            attachRoot.AttachChild(weaponTransform);
            // Resets the position and scale after attaching, so the pooled icon sits at the attach
            // point at unit scale.
            weaponTransform.localPosition = Vector3.zero;
            weaponTransform.localScale = Vector3.one;
            weaponTransform.GetComponent<Weapon>().updateUI(weaponData);
            foreach (var uisprite in weaponTransform.GetComponentsInChildren<UI2DSprite>())
            {
                // Raises the icon's sprites by 3 depth (heroes use 4, across the whole attach
                // root) so they draw above the dialog.
                uisprite.depth += 3;
            }

            AttributeRestraint.SetChildActive(weaponData.AttackType.ToString());
            uiname.text = weaponData.Name;
            fighting.text = WeaponControler.Instance.GetCurDisplayFinalOveall(id, true).ToString();
        }
        else
        {
            var heroData = DataManager.GetBaseHeroData(id);
            int index = Util.GetCurMaxStarID(false, id);
            index = Util.GetWeaponHeroLevelID(index);
            stars.SetChildActiveForStar(index);
            starsBg.SetChildActiveForStar(Util.GetMaxStar(false, id));

            Transform heroTransform = PoolManager.Instance.BorrowResource(DataManager.GetBaseHeroData(id).PrefabShopIconPath).transform;

            attachRoot.AttachChild(heroTransform);

            foreach (var uisprite in attachRoot.GetComponentsInChildren<UI2DSprite>())
            {
                uisprite.depth += 4;
            }

            uiname.text = heroData.Name;
            fighting.text = HeroControler.Instance.GetCurFinalOverall(heroData).ToString();
        }
        isShowing = true;
        mShowTimeLeftTemp = showTimeLeft;
        // The title child shows "Get" for a new acquisition and "Star" otherwise.
        for (int i = 0; i < root.childCount; i++)
        {
            GameObject child = root.GetChild(i).gameObject;
            if (child.name.Equals("Title"))
            {
                if (get)
                {
                    child.transform.SetChildActive("Get");
                }
                else
                {
                    child.transform.SetChildActive("Star");
                }
            }
        }
    }

    void Update()
    {
        if (!mAutoClose)
        {
            return;
        }
        if (isShowing)
        {
            // Unscaled time, so the countdown keeps running even when the time scale is 0.
            mShowTimeLeftTemp -= RealTime.deltaTime;
            // When time runs out this frame only clears isShowing, and the close happens on the
            // next frame.
            if (mShowTimeLeftTemp < 0.0f)
            {
                isShowing = false;
            }
        }
        else
        {
            OnCloseClick();
        }
    }

    //返回
    public override void OnCloseClick()
    {
        // The callback runs before the base close hides the dialog and updates the host counter.
        if (closeCallback != null)
        {
            closeCallback();
        }
        base.OnCloseClick();
    }
}
