/*
 * Holds the role-and-equipment screen's state: the starting index and a toggle list of selected
 * items. Changes are announced through changeProperty with SELECT_LISTCHANGE or CHANGE_EQUIP, and
 * changeEquip also commits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoleAndEquipData : IData
{
    public static String SELECT_LISTCHANGE = "selectListChange";
    public static String CHANGE_EQUIP = "CHANGE_EQUIP";
    public int initIndex;

    public List<ItemInfo> selectedList = new List<ItemInfo>();

    public RoleAndEquipData(int index)
    {
        initIndex = index;
    }

    /// <summary>
    /// 已装备更换
    /// </summary>
    public void changeEquip()
    {
        changeProperty(CHANGE_EQUIP);
        commit();
    }

    /// <summary>
    /// 选中物品，物品选中状态下 再找到 则取消
    /// </summary>
    /// <param name="equipInfo"></param>
    public void Select(ItemInfo equipInfo)
    {
        // Toggle: selecting an item twice leaves it unselected, and the change event fires either
        // way.
        if (selectedList.IndexOf(equipInfo) < 0)
        {
            selectedList.Add(equipInfo);
        }
        else
        {
            selectedList.Remove(equipInfo);
        }
        changeProperty(SELECT_LISTCHANGE);
    }

    public void clear()
    {
        // Removes from the end so indices stay valid; no change event is raised.
        for (int i = selectedList.Count - 1; i >= 0; i--)
        {
            selectedList.Remove(selectedList[i]);
        }
    }
}
