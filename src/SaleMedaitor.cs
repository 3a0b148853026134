/*
 * Runs the bulk-sale window. DoInit fills the quality and level dropdowns, collects the sellable
 * items and creates one row mediator per item. Each filter change goes through RefreshByOption,
 * which recomputes showInfos, clears the shared RoleAndEquipData selection and lets
 * refreshShowContent show or hide rows. While any filter is set, every shown item is also
 * selected. Selection-change events recompute the diamond total. Selling passes the selection to
 * SellEquipCmd, rebuilds the list and resets both filters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SaleMedaitor : BaseMediator
{
    public override RSG.IPromise DoInit()
    {
        // Options are cleared first so that only the labels built here appear.
        Dropdown_Quality.options.Clear();
        Dropdown_Level.options.Clear();
        AddQualityList();
        AddLevelOpetions();
        Dropdown_Quality.AddOptions(quality_TextContent);
        Dropdown_Quality.onValueChanged.AddListener(initContent);

        Dropdown_Level.AddOptions(level_TextContent);
        Dropdown_Level.onValueChanged.AddListener(LevelChangeHandler);


        // Kept as a typed reference to the same system data whose SELECT_LISTCHANGE is registered
        // below and unregistered in DoStop.
        roleAndEquipData = (RoleAndEquipData)system.systemData;

        systemData.regist(RoleAndEquipData.SELECT_LISTCHANGE, getAllDiamond);
        app.touchSystem.Regist(BtnClose, onCloseClick);
        app.touchSystem.Regist(BtnSell, onSellClick);

        getInfoList();
        // Rows are created once, sized to the initial item count; later refreshes only show or
        // hide these rows.
        InitItems();

        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        // At start both filters are 0, so every item is shown and nothing is preselected.
        RefreshByOption();
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        systemData.unregist(RoleAndEquipData.SELECT_LISTCHANGE, getAllDiamond);
        Destroy(gameObject);
        return base.DoStop();
    }

    void InitItems()
    {
        int count = equipInfos.Count;
        for (int i = 0; i < count; i++)
        {
            var itemMeditor = Instantiate(EquipItem, EquipContent.transform).GetComponent<SaleEquipItemMeditor>();
            system.AddMediator(itemMeditor);
            saleList.Add(itemMeditor);
        }
    }

    public void initContent(int index)
    {
        _quality = index;
        RefreshByOption();
    }

    private void LevelChangeHandler(int index)
    {
        _level = index;
        RefreshByOption();
    }

    /// <summary>
    /// Filter value 0 means no limit; any other value is an inclusive upper bound. For example,
    /// _quality 2 and _level 5 keep items with quality at most 2 and level at most 5.
    /// </summary>
    void RefreshByOption()
    {

        showInfos.Clear();
        int unitTotal = equipInfos.Count;
        for (int i = 0; i < unitTotal; i++)
        {
            if (_quality == 0 && _level == 0)
            {
                showInfos.Add(equipInfos[i]);
            }
            else if (_quality == 0)
            {
                if (equipInfos[i].level <= _level)
                {
                    showInfos.Add(equipInfos[i]);
                }
            }
            else if (_level == 0)
            {
                if (equipInfos[i].quality <= _quality)
                {
                    showInfos.Add(equipInfos[i]);
                }
            }
            else
            {
                if (equipInfos[i].quality <= _quality && equipInfos[i].level <= _level)
                {
                    showInfos.Add(equipInfos[i]);
                }
            }
        }

        //先清空上次出售列表数据
        roleAndEquipData.clear();
        roleAndEquipData.commit();
        refreshShowContent();
    }

    void getInfoList()
    {
        // Keeps items whose state is false and whose EquipType, as an int, is 2 through 5.
        equipInfos = app.appData.itemData.items.FindAll(delegate (ItemInfo item)
        {
            return (int)item.config.EquipType <= 5 && (int)item.config.EquipType > 1 && item.state == false;
        });
        // Both comparers subtract, giving descending order; the level sort runs last.
        equipInfos.Sort((ItemInfo a, ItemInfo b) => { return b.quality - a.quality; });
        equipInfos.Sort((ItemInfo a, ItemInfo b) => { return b.level - a.level; });
    }

    public void refreshShowContent()
    {
        // Filtered-in items are selected one by one below and committed after each, so the diamond
        // total follows the visible set.
        roleAndEquipData.selectedList.Clear();

        int totalNum = saleList.Count;
        for (int i = 0; i < totalNum; i++)
        {
            SaleEquipItemMeditor saleItem = saleList[i];
            if (i < showInfos.Count)
            {
                saleItem.gameObject.SetActive(true);
                // Rows are auto-selected only while a filter is active; with both filters at 0,
                // the user picks items manually.
                if (_level != 0 || _quality != 0)
                {
                    roleAndEquipData.Select(showInfos[i]);
                    roleAndEquipData.commit();
                }
                saleItem.SetEquipData(showInfos[i]);
            }
            else
            {
                saleItem.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears the selection and removes the system; DoStop then unregisters the listener and
    /// destroys the window.
    /// </summary>
    void onCloseClick()
    {
        app.cpsSystem.EventRequest("15022", "1");
        roleAndEquipData.selectedList.Clear();
        stage.RemoveBean(system);
    }

    public void onSellClick()
    {
        // An empty selection only shows a tip and sends nothing.
        if (roleAndEquipData.selectedList.Count <= 0)
            app.tipsSystem.Show(AppData.languageData.GetString("sale_unSelectTip"));
        else
        {
            app.cpsSystem.EventRequest("15023", "1");
            new SellEquipCmd(app).Send(roleAndEquipData.selectedList);
            roleAndEquipData.selectedList.Clear();
            app.appData.userInfo.ShowDiamondEffect(BtnSell.transform.position);
            app.appData.userInfo.commit();
            // The total is zeroed directly because the selection list was cleared without a change
            // event here.
            DiamondsNum.text = "0";
            // Rebuild the unsold list and reset both filters and their dropdowns.
            getInfoList();
            // The fields are zeroed before the dropdown values. If setting Dropdown.value changes
            // it and fires onValueChanged, the handlers then see 0 and refresh with no filter.
            _quality = 0;
            _level = 0;
            Dropdown_Quality.value = 0;
            Dropdown_Level.value = 0;
            RefreshByOption();
        }

    }

    /// <summary>
    /// Sums config.Price over the current selection; for example, items priced 30 and 50 show 80.
    /// </summary>
    public void getAllDiamond(params object[] args)
    {
        allDiamond = 0;

        int count = roleAndEquipData.selectedList.Count;
        for (int i = 0; i < count; i++)
        {
            allDiamond += roleAndEquipData.selectedList[i].config.Price;
        }

        updateDiamondNum();
    }

    [TooltipAttribute("选择品质下拉列表")]
    public Dropdown Dropdown_Quality;
    [TooltipAttribute("选择等级下拉列表")]
    public Dropdown Dropdown_Level;
    public GameObject EquipContent;
    public GameObject EquipItem;

    public Button BtnSell;
    public Button BtnClose;
    public Text DiamondsNum;

    private RoleAndEquipData roleAndEquipData;

    List<string> quality_TextContent = new List<string>();
    List<string> level_TextContent = new List<string>();

    List<ItemInfo> equipInfos = new List<ItemInfo>();
    List<ItemInfo> showInfos = new List<ItemInfo>();
    List<SaleEquipItemMeditor> saleList = new List<SaleEquipItemMeditor>();

    private int allDiamond = 0;
    /// <summary>
    /// _level and _quality hold dropdown indexes, with 0 meaning no filter.
    /// </summary>
    private int _level = 0;
    private int _quality = 0;

    public void updateDiamondNum()
    {
        DiamondsNum.text = allDiamond.ToString();
    }

    /// <summary>
    /// Builds six labels: index 0 is the placeholder, and indexes 1 to 5 match the quality bound
    /// that RefreshByOption compares against.
    /// </summary>
    private void AddQualityList()
    {
        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
            {
                quality_TextContent.Add(AppData.languageData.GetString("sale_selectQuality"));
            }
            else
            {
                switch (i)
                {
                    case 1:
                        quality_TextContent.Add(AppData.languageData.GetString("quality_underCommon"));
                        break;
                    case 2:
                        quality_TextContent.Add(AppData.languageData.GetString("quality_underSenior"));
                        break;
                    case 3:
                        quality_TextContent.Add(AppData.languageData.GetString("quality_underRare"));
                        break;
                    case 4:
                        quality_TextContent.Add(AppData.languageData.GetString("quality_underLegend"));
                        break;
                    case 5:
                        quality_TextContent.Add(AppData.languageData.GetString("quality_underEpic"));
                        break;
                    default:
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Builds eleven labels: index 0 is the placeholder, and index i is the level format filled
    /// with i, for i from 1 to 10.
    /// </summary>
    private void AddLevelOpetions()
    {
        for (int i = 0; i < 11; i++)
        {
            if (i == 0)
            {
                level_TextContent.Add(AppData.languageData.GetString("sale_selectLevel"));
            }
            else
            {
                level_TextContent.Add(string.Format(AppData.languageData.GetString("level_underContext"), i));
            }
        }
    }

    /// <summary>
    /// The label lists are rewritten only after DoInit has filled them.
    /// </summary>
    public override void OnLanguageChange(params object[] obj)
    {
        base.OnLanguageChange(obj);
        if (quality_TextContent.Count > 0 && level_TextContent.Count > 0)
        {
            ChangeQuality_TextContent();
            ChangeLevel_TextContent();
        }
    }

    /// <summary>
    /// Refills the level labels by the same index scheme as AddLevelOpetions.
    /// </summary>
    void ChangeLevel_TextContent()
    {
        for (int i = 0; i < level_TextContent.Count; i++)
        {
            if (i == 0)
            {
                level_TextContent[i] = AppData.languageData.GetString("sale_selectLevel");
            }
            else
            {
                level_TextContent[i] = string.Format(AppData.languageData.GetString("level_underContext"), i);
            }
        }
    }

    /// <summary>
    /// Refills the quality labels by the same index scheme as AddQualityList.
    /// </summary>
    private void ChangeQuality_TextContent()
    {
        for (int i = 0; i < quality_TextContent.Count; i++)
        {
            if (i == 0)
            {
                quality_TextContent[i] = AppData.languageData.GetString("sale_selectQuality");
            }
            else
            {
                switch (i)
                {
                    case 1:
                        quality_TextContent[i] = AppData.languageData.GetString("quality_underCommon");
                        break;
                    case 2:
                        quality_TextContent[i] = AppData.languageData.GetString("quality_underSenior");
                        break;
                    case 3:
                        quality_TextContent[i] = AppData.languageData.GetString("quality_underRare");
                        break;
                    case 4:
                        quality_TextContent[i] = AppData.languageData.GetString("quality_underLegend");
                        break;
                    case 5:
                        quality_TextContent[i] = AppData.languageData.GetString("quality_underEpic");
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
