/*
 * Fills three grids with preview icons from the SlotShowData table, placing each row in root1,
 * root2 or root3 by its Category. Each row is copied into a new SlotData so ItemUIShow can render
 * it like a draw result. The grids are cleared and rebuilt every time the panel is enabled.
 */
using UnityEngine;
using System;

public class PanelSlotShowControler : BaseWin {

    public Transform root1;
    public Transform root2;
    public Transform root3;

    #region  

    public override void OnEnable()
    {
        base.OnEnable();
        RefreshAll();
    }

    void RefreshAll()
    {
        root1.DestroyAllChild();
        root2.DestroyAllChild();
        root3.DestroyAllChild();

        // Each grid keeps its own counter and places icons six to a row, 73 units apart. The
        // eighth icon in a grid (index 7) lands at (73, -73).
        int curCount1 = 0;
        int curCount2 = 0;
        int curCount3 = 0;
        foreach (SlotShowData slotShow in DataManager.SlotShowDatas.Objects)
        {
            Transform _tran = PoolManager.Instance.BorrowResource(PoolManager.SlotShowUIFilePath).transform;
            SlotData slotData = new SlotData();
            slotData.Quality = slotShow.Quality;
            slotData.Type = slotShow.Type;
            slotData.ExtraData = slotShow.ExtraData;
            _tran.GetComponent<ItemUIShow>().Init(slotData);
            switch (slotShow.Category)
            {
                case 1:
                    root1.AttachChild(_tran, true);

                    _tran.localPosition = new Vector3(73 * (curCount1 % 6), -73 * (curCount1 / 6), 0);
                    curCount1++;
                    break;
                case 2:
                    root2.AttachChild(_tran, true);
                    _tran.localPosition = new Vector3(73 * (curCount2 % 6), -73 * (curCount2 / 6), 0);
                    curCount2++;

                    break;
                case 3:
                    root3.AttachChild(_tran, true);
                    _tran.localPosition = new Vector3(73 * (curCount3 % 6), -73 * (curCount3 / 6), 0);
                    curCount3++;
                    break;
            }
        }
    }

    #endregion
}
