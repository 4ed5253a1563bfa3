/*
 * Fills child labels on Init by exact child name: Text1 through Text5 receive
 * GlobalText.TousuText1 through TousuText5.
 */
using UnityEngine;
using System;

public class MainTouSu : BaseWin
{
    public override void Init()
    {
        base.Init();
        // Only direct children are searched. Each matched child must carry a UILabel, and other
        // children are untouched.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (child.name.Equals("Text1"))
            {
                child.GetComponent<UILabel>().text = GlobalText.TousuText1;
            }
            else if (child.name.Equals("Text2"))
            {
                child.GetComponent<UILabel>().text = GlobalText.TousuText2;
            }
            else if (child.name.Equals("Text3"))
            {
                child.GetComponent<UILabel>().text = GlobalText.TousuText3;
            }
            else if (child.name.Equals("Text4"))
            {
                child.GetComponent<UILabel>().text = GlobalText.TousuText4;
            }
            else if (child.name.Equals("Text5"))
            {
                child.GetComponent<UILabel>().text = GlobalText.TousuText5;
            }
        }
      
    }
}
