/*
 * Runs the weapon merge board screen. It binds the slot views to the merge data's slot list and
 * turns their pointer events into move, merge and delete actions. A drag begins in
 * InitializePotentialDrag, which records selectSlot and shows a floating icon. Drop records
 * endSlot, and EndDrag then moves or merges; a drop on the delete button goes to DelDrop instead.
 * The buy button's item, price, icon and the income readout refresh on coin and buy-count events.
 * secondUpdate, driven by the update system, starts a drag tutorial during guide step 5 or after
 * idle ticks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using static AppLog;
using DragonBones;
using Newtonsoft.Json;
using PureMVC.Utils;
using RSG;
using PelriZo;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using Random = System.Random;
using Vector3 = UnityEngine.Vector3;

public class WeapCompoundMediator : BaseMediator, UpdateAble
{
    public RectTransform Adapter;
    public SlotMediator[] slots;
    public Button buyBtn;
    public Button deleteBtn;
    public Button shopBtn;
    public Image Icon;
    public Image AdIcon;
    public Text price;
    public Text TotalIncome;
    
    public RectTransform EffectNode;
    public GameObject EffectPrefab;

    [SerializeField]
    private GameObject delTips;

    [SerializeField]
    private GameObject guideTips;

    /// <summary>
    /// Floating icon that follows the pointer while dragging. It is created on the first drag,
    /// reused afterwards and hidden when a drop finishes.
    /// </summary>
    private Image moveItem;
    private ItemConfig buyItem;
    /// <summary>
    /// Idle tick counter. Each drag event resets it to 0, and secondUpdate increments it.
    /// </summary>
    private int refreshTime;

    [SerializeField]
    private UnityArmatureComponent armature;

    /// <summary>
    /// selectSlot is the drag source set when a drag starts. endSlot is the drop target set in
    /// Drop. Both are cleared once EndDrag finishes a move or merge.
    /// </summary>
    private SlotMediator selectSlot;
    private SlotMediator endSlot;

    /// <summary>
    /// isGuide asks for the drag tutorial. isAction is true while playGuide runs, so the coroutine
    /// is not started twice and stopGuide knows to stop it.
    /// </summary>
    private bool isGuide;
    private bool isAction;
    /// <summary>
    /// Travel speed of the guide hand. playGuide divides the distance between the two slots by this
    /// value to get the slide duration.
    /// </summary>
    private float speed = 500;

    public override IPromise DoInit()
    {
        // Insets the layout for the notch at the top and the banner at the bottom before any slot
        // is bound.
        ScreenAdapter.TopAddAdapter(Adapter, -Config.NotchHeight);
        ScreenAdapter.BottomAdapter(Adapter, -Config.BannerHeight);
        app.appData.mergeData.isInBattleSence = false;
        app.touchSystem.Regist(this.buyBtn, buyBtnClick);
        app.touchSystem.Regist(this.deleteBtn, deleteBtnClick);
        app.touchSystem.Regist(this.shopBtn, shopBtnClick);

        app.appData.mergeData.regist("buy-count-change", OnBuyCountChange);
        app.appData.userInfo.regist(UserInfo.COIND_CHANGE, OnCoinCountChange);

        // The delete button carries its own SlotMediator so it can receive drops. Its Drop event
        // goes to DelDrop, not Drop.
        this.deleteBtn.GetComponent<SlotMediator>().Drop += DelDrop;

        // Slot views are paired with mergeData.slots by index, so the serialized array cannot be
        // longer than the data list.
        for (int i = 0; i < slots.Length; i++)
        {
            this.system.AddMediator(slots[i]);
            slots[i].setData(app.appData.mergeData.slots[i]);
            slots[i].InitializePotentialDrag += InitializePotentialDrag;
            slots[i].Drop += Drop;
            slots[i].EndDrag += EndDrag;
            slots[i].Drag += Drag;
            slots[i].PointerClick += PointerClick;
        }

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Registering here limits secondUpdate to the span between start and stop.
        app.updateSystem.regist(this);

        // Chooses the item to sell and sets up the buy button before any change event arrives.
        OnBuyCountChange(null);
        UpdateTotal();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Cancels a pending hideTips so it cannot fire after this object is destroyed.
        CancelInvoke();
        app.appData.userInfo.unregist(UserInfo.COIND_CHANGE, OnCoinCountChange);
        app.appData.mergeData.unregist("buy-count-change", OnBuyCountChange);
        app.updateSystem.unregist(this);
        Destroy(this.gameObject);
        return base.DoStop();
    }

    private void UpdateTotal()
    {
        // The income of every INCOME_TIME seconds shows per second; for example an income of 700
        // shows as 100.
        var content = string.Format(AppData.GetLangStr("getCoinRate"),
            BigNumUtils.ToString(app.appData.mergeData.GetTotalIncome() / MergeData.INCOME_TIME, 2));
        TotalIncome.text = content;
    }

    private void OnCoinCountChange(object[] obj)
    {
        // Coins can change before OnBuyCountChange has run, so buyItem is resolved here on demand.
        if (buyItem == null)
        {
            buyItem = app.configData.itemConfig[GetBuyMaxId()];
        }

        BigInteger currentPrice = app.appData.mergeData.GetCurrentPrice(buyItem.ID, buyItem.Gold);
        // When the price is affordable, the ad button shows only if the ad counter asks for it and
        // the cap in isShowAddCountMax is not reached; otherwise the coin price shows. An
        // unaffordable price always shows the ad button.
        if (currentPrice <= BigInteger.Parse(app.appData.userInfo.coin))
        {
            if (app.adSystem.AdCountInfo.IsShowCoinBuyEquipAd() && !isShowAddCountMax())
            {
                showAdBtn();
            }
            else
            {
                ShowNoAdBtn(currentPrice);
            }
        }
        else
        {
            showAdBtn();
        }
    }

    /// <summary>
    ///  显示金币购买按钮
    /// </summary>
    /// <param name="currentPrice"></param>
    private void ShowNoAdBtn(BigInteger currentPrice)
    {
        // 价格
        price.text = BigNumUtils.ToString(currentPrice, 2);
        // 广告图标
        Icon.gameObject.SetActive(true);
        AdIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示广告按钮
    /// </summary>
    private void showAdBtn()
    {
        price.text = AppData.GetLangStr("freeCoin");
        // 广告图标
        Icon.gameObject.SetActive(false);
        // When IsAdWipe is true the ad icon hides, leaving only the free-coin text.
        AdIcon.gameObject.SetActive(!app.adSystem.IsAdWipe());
    }


    private void OnBuyCountChange(object[] obj)
    {
        // Re-resolves the item to sell and swaps its icon, then reuses OnCoinCountChange to choose
        // the coin or ad display.
        buyItem = app.configData.itemConfig[GetBuyMaxId()];
        Icon.sprite = app.assetSystem.LoadItemIconAsset(buyItem.Icon);
        OnCoinCountChange(null);
    }

    /// <summary>
    /// 合成开始
    /// </summary>
    /// <param name="selectSlot"></param>
    private void InitializePotentialDrag(SlotMediator selectSlot)
    {
        // Every drag start resets the idle counter, forgets any old drop target and stops a
        // running guide.
        refreshTime = 0;
        endSlot = null;
        this.stopGuide();
        // A non-weapon item returns here and does not become the selection.
        if (selectSlot.slotInfo.propItemInfo != null && selectSlot.slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
        {
            return;
        }

        selectSlot.slotInfo.Selected(true);
        selectSlot.slotInfo.commit();

        this.selectSlot = selectSlot;
        // Highlights every slot with the same PropId as a merge hint. EndDrag and DelDrop clear
        // all highlights again.
        checkSameItem(selectSlot.slotInfo);
        if (moveItem == null)
        {
            var item = app.assetSystem.LoadGameObject("WeapCompound/Prefabs/MoveItem");
            item = Instantiate(item, this.transform);
            moveItem = item.GetComponent<Image>();
            moveItem.raycastTarget = false; //重要！，不然拖动条目时虽然不影响放下的目标位置，最新运行时启动的拖动条目goDragObject还是当前被拖条目本身，这样这个没碰撞框的条目下面的条目就能响应被拖放启动条目了
        }

        // The floating icon starts on the source slot so that Drag moves it from there.
        moveItem.transform.position = selectSlot.transform.position;
        moveItem.sprite = app.assetSystem.LoadItemIconAsset(selectSlot.slotInfo.propItemInfo.config.Icon);


        moveItem.gameObject.SetActive(true);
    }

    /// <summary>
    /// 条目拖动
    /// </summary>
    /// <param name="pos"></param>
    private void Drag(Vector3 pos)
    {
        try
        {
            refreshTime = 0;
            // The icon follows the pointer only while a weapon is selected. Exceptions are logged
            // instead of escaping the event handler.
            if (this.selectSlot != null && this.selectSlot.slotInfo.propItemInfo.config.EquipType == EquipType.Weapon)
            {
                moveItem.transform.position = pos;
            }
        }
        catch (Exception e)
        {
            Log.Invoke(e);
        }
    }

    /// <summary>
    /// 要放下的目标条目
    /// </summary>
    /// <param name="endSlot"></param>
    private void Drop(SlotMediator endSlot)
    {
        refreshTime = 0;
        // Drops made while no weapon is selected are ignored, so endSlot stays null and EndDrag
        // takes no action.
        if (this.selectSlot == null || this.selectSlot.slotInfo == null || this.selectSlot.slotInfo.propItemInfo == null ||
            this.selectSlot.slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
        {
            return;
        }

        // Unity's event system raises the drop before the end of the drag, so this target is in
        // place when EndDrag reads it.
        this.endSlot = endSlot;
    }

    /// <summary>
    /// 只有拖动被启动的条目响应结束拖动
    /// </summary>
    /// <param name="slot"></param>
    private void EndDrag(SlotMediator slot)
    {
        if (this.selectSlot == null || this.selectSlot.slotInfo == null || this.selectSlot.slotInfo.propItemInfo == null ||
            this.selectSlot.slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
        {
            return;
        }

        if (this.selectSlot.slotInfo != null && this.selectSlot.slotInfo.propItemInfo == null)
        {
            return;
        }

        // Selection and all highlights are cleared before the early returns below, so a cancelled
        // drag leaves the board unmarked.
        this.selectSlot.slotInfo.Selected(false);
        this.selectSlot.slotInfo.commit();

        if (moveItem != null)
        {
            moveItem.gameObject.SetActive(false);
        }

        for (int i = 0; i < app.appData.mergeData.slots.Count; i++)
        {
            app.appData.mergeData.slots[i].HighLight(false);
            app.appData.mergeData.slots[i].commit();
        }

        // No move or merge happens without a target, on a drop onto the same slot, for a source ID
        // of 10035 or more, or during the new weapon show. In these cases selectSlot stays set
        // until the next drag replaces it.
        if (endSlot == null || this.selectSlot == this.endSlot || selectSlot.slotInfo.propItemInfo.config.ID >= 10035 || app.appData.mergeData.isInNewWeaponShow)
        {
            return;
        }

        this.stopGuide();



        // An empty target moves the item with ChangeCmd using both slot indices. Equal items
        // merge, except PropId 1002. Any other pair is left unchanged.
        if (endSlot.slotInfo.propItemInfo == null)
        {
            new ChangeCmd(app).Send(selectSlot.slotInfo.index, endSlot.slotInfo.index);
        }
        else if (selectSlot.slotInfo.propItemInfo.IsSameProp(endSlot.slotInfo.propItemInfo) && selectSlot.slotInfo.propItemInfo.PropId != 1002)
        {
            // A merge made during guide step 5 closes that step, saves the guide data and sends an
            // event.
            if (app.appData.guideData.isInStep(5))
            {
                 app.appData.guideData.closeIndex = 5;
                new SaveGuideDataCmd(app).Send();
                this.stopGuide();
                app.appData.guideData.commit();
                app.cpsSystem.EventRequest("17","1");
            }

            app.audioSystem.PlaySound("merge");
            // The merge is handed to a MergeEffectMediator that is given both slots. This method
            // only plays the sound, parents the effect under EffectNode and refreshes the income
            // text.
            var go = Instantiate(this.EffectPrefab);
            var effect = go.GetComponent<MergeEffectMediator>();
            effect.transform.SetParent(EffectNode);
            effect.transform.localScale = new Vector3(1, 1, 1);
          

            this.system.AddMediator(effect);
            effect.SetData(this.selectSlot, endSlot);
            this.UpdateTotal();
        }

        // Clearing both references ends the drag, so later events cannot reuse these slots.
        this.selectSlot = null;
        this.endSlot = null;
    }

    private void DelDrop(SlotMediator endSlot)
    {
        refreshTime = 0;
        if (this.selectSlot == null || this.selectSlot.slotInfo == null || this.selectSlot.slotInfo.propItemInfo == null ||
            this.selectSlot.slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
        {
            return;
        }

        // Does the same clean-up as EndDrag, then DelWeaponCmd removes the weapon at the source
        // index.
        this.selectSlot.slotInfo.Selected(false);
        this.selectSlot.slotInfo.commit();

        for (int i = 0; i < app.appData.mergeData.slots.Count; i++)
        {
            app.appData.mergeData.slots[i].HighLight(false);
            app.appData.mergeData.slots[i].commit();
        }

        new DelWeaponCmd(app).Send(selectSlot.slotInfo.index);

        this.UpdateTotal();
        // The coin effect starts at the slot passed in, which is the delete button.
        app.appData.userInfo.ShowCoinEffect(endSlot.transform.position);
        app.appData.userInfo.commit();

        // Only the selection and the floating icon are reset here; endSlot is left as it was.
        this.selectSlot = null;
        if (moveItem != null)
        {
            moveItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 商品条目点击响应
    /// </summary>
    /// <param name="slot"></param>
    private void PointerClick(SlotMediator slot)
    {
        // Branches on the clicked item's type. A solid box opens the video box reward, a merge
        // lock may be opened by a rewarded ad, and any other item goes to CompoundUpSystem.
        if (slot.slotInfo.propItemInfo.config.Type == ItemType.Solid_Box)
        {
            app.cpsSystem.EventRequest("100014", "1");
            var videoBoxSystem = new VideoBoxRewardSystem(slot.slotInfo);
            this.stage.AddSystem(videoBoxSystem);
        }
        else if (slot.slotInfo.propItemInfo.config.Type == ItemType.Merge_Lock)
        {
            // An ad unlock needs two things: the previous slot is not itself locked, and the merge
            // level has reached gameConfig[index + 40]. For example, slot 9 checks slot 8 and
            // config entry 49.
            var waitSlotInfo = app.appData.mergeData.slots[slot.slotInfo.index - 1];

            var levelConfig = app.configData.gameConfig[slot.slotInfo.index + 40].Value;

            if (waitSlotInfo.propItemInfo == null || waitSlotInfo.propItemInfo.config.Type != ItemType.Merge_Lock)
            {
                if (app.appData.mergeData.MergeLevel >= levelConfig)
                {
                    app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
                                                        {
                                                            if (isOver)
                                                            {
                                                                slot.slotInfo.propItemInfo = null;
                                                                slot.slotInfo.commit();
                                                                // The event ID is 100020 plus (index − 8), so slot 9
                                                                // reports 100021.
                                                                app.cpsSystem.EventRequest((100020 + (slot.slotInfo.index - 8)).ToString(), "1");
                                                                // unlockIndex rises by one per unlock and stops at
                                                                // 11.
                                                                if (app.appData.mergeData.unlockIndex < 11)
                                                                {
                                                                    app.appData.mergeData.unlockIndex++;
                                                                    app.appData.mergeData.commit();
                                                                }
                                                                new SaveMergeCmd(app).Send();
                                                            }
                                                        });

                    return;
                }
            }

            // If the level is reached but the previous slot is still locked, the slot-locked tip
            // shows. If the level is not reached, the weapon-locked tip shows.
            if (waitSlotInfo.propItemInfo != null && waitSlotInfo.propItemInfo.config.Type == ItemType.Merge_Lock &&
                app.appData.mergeData.MergeLevel >= levelConfig)
            {
                app.tipsSystem.Show(AppData.languageData.GetString("comp_slotLocked"));
            }
            else
            {
                app.tipsSystem.Show(AppData.languageData.GetString("comp_weaponLocked"));
            }
        }
        else
        {
            // Builds an equip item four levels below the merge level; merge level 9 gives ID
            // 10005. It goes into the clicked slot, with time reset, only while the board has an
            // empty slot.
            var id = app.appData.mergeData.MergeLevel - 4 + 10000;

            var item = new PropItemInfo(ItemType.Equip, id, 1);
            item.config = app.configData.itemConfig[id];

            if (app.appData.mergeData.GetEmptySlot() != null)
            {
                slot.slotInfo.propItemInfo = item;
                slot.slotInfo.time = 0;
                this.stage.AddSystem(new CompoundUpSystem(slot.slotInfo));
            }
        }
    }

    #region pointer click

    public void buyBtnClick()
    {
        // Pressing buy in guide step 4 closes that step, moves to step 5 and runs secondUpdate at
        // once so the drag guide can start without waiting.
        if (app.appData.guideData.isInStep(4))
        {
            app.appData.guideData.closeIndex = 4;
            app.appData.guideData.guideIndex = 5;
            this.secondUpdate();
            app.appData.guideData.commit();
            app.cpsSystem.EventRequest("16", "1");
        }

        BigInteger currentPrice = app.appData.mergeData.GetCurrentPrice(buyItem.ID, buyItem.Gold);
        // The ad decision is read before CoinBuyEquipCountChange updates the counter, so this
        // press uses the counter's earlier state.
        var isShowAd = app.adSystem.AdCountInfo.IsShowCoinBuyEquipAd();

        app.adSystem.AdCountInfo.CoinBuyEquipCountChange();

        // An affordable press buys with coins unless an ad is due. An unaffordable press offers
        // the ad, or a cap tip once the cap is reached.
        if (BigInteger.Parse(app.appData.userInfo.coin) - currentPrice >= 0)
        {
            if (isShowAd && !isShowAddCountMax())
            {
                GetAdCoinReward();
            }
            else
            {
                ClickNoAdBtn();
            }
        }
        else
        {
            if (isShowAddCountMax())
            {
                app.tipsSystem.Show(AppData.languageData.GetString("ad_countTip"));
            }
            else
            {
                GetAdCoinReward();
            }
        }
    }

    /// <summary>
    /// 广告金币奖励
    /// </summary>
    private void GetAdCoinReward()
    {
        // The ad counter is refreshed before the video plays. The reward applies only when the
        // callback reports isOver.
        app.adSystem.AdCountInfo.RefreshCoinBuyEquip();
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
                                            {
                                                if (isOver)
                                                {
                                                    app.appData.userInfo.VedioCoinMax++;
                                                    app.cpsSystem.EventRequest("13001", "1");
                                                    // The reward uses the price of the weapon two levels
                                                    // below the merge level, floored at level 1, times
                                                    // (100 − merge level) × 2 / 100. At merge level 10
                                                    // it uses item 10008 and pays 180 / 100 of its
                                                    // price, with integer division.
                                                    int mergeLevel = app.appData.mergeData.MergeLevel - 2;
                                                    mergeLevel = mergeLevel >= 1 ? mergeLevel : 1;
                                                    ItemConfig itemConfig = app.configData.itemConfig[10000 + mergeLevel];
                                                    var award = app.appData.mergeData.GetCurrentPrice(itemConfig.ID, itemConfig.Gold);
                                                    award = award * (100 - app.appData.mergeData.MergeLevel) * 2;
                                                    app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + (award / 100)).ToString();
                                                    // Coins are kept as a decimal string, so they are
                                                    // parsed, increased and written back. commit runs
                                                    // only after the save promise resolves.
                                                    new SaveUserInfoCmd(app).Send().Then(v =>
                                                                                         {
                                                                                             app.appData.userInfo.commit();
                                                                                         });
                                                    this.OnBuyCountChange(null);
                                                }
                                            });
    }

    /// <summary>
    /// 是否显示广告上限
    /// </summary>
    /// <returns></returns>
    private bool isShowAddCountMax()
    {
        // The cap counts as reached only when the reward count meets gameConfig[83] and IsAdWipe
        // is also true.
        var config = app.configData.gameConfig[83];
        return app.appData.userInfo.VedioCoinMax >= config.Value && app.adSystem.IsAdWipe();
    }

    private void ClickNoAdBtn()
    {
        // A coin purchase needs an empty board slot. The income text refreshes once BuyWeaponCmd
        // resolves.
        if (app.appData.mergeData.GetEmptySlot() != null)
        {
            new BuyWeaponCmd(app).Send(buyItem.ID, false)
                                 .Then(v =>
                                       {
                                           this.UpdateTotal();
                                       });
        }
        else
        {
            app.tipsSystem.Show(AppData.languageData.GetString("comp_slotFull"));
        }
    }





    #endregion

    public void checkSameItem(SlotInfo source)
    {
        // Empty slots are skipped, and slots match by PropId alone.
        for (var i = 0; i < this.slots.Length; i++)
        {
            var target = this.slots[i].slotInfo;
            if (target.propItemInfo == null)
            {
                continue;
            }
            if (target.propItemInfo != null && target.propItemInfo.PropId == source.propItemInfo.PropId)
            {
                target.HighLight(true);
                target.commit();
            }
        }
    }

    public void deleteBtnClick()
    {
        delTips.SetActive(true);
        // The delete tip hides itself after 5 seconds; DoStop cancels a pending hide.
        Invoke("hideTips", 5);
    }

    private void hideTips()
    {
        delTips.SetActive(false);
    }

    public void shopBtnClick()
    {
        this.stage.AddSystem(new WeaponShopSystem());
    }

    public void frameUpdate(float delta)
    {
    }

    public void secondUpdate()
    {
        // Guide step 5 forces the guide on. Otherwise the guide turns on after 30 idle ticks
        // outside battle, when a mergeable pair exists.
        if (app.appData.guideData.isInStep(5))
        {
            isGuide = true;
        }

        if (isGuide)
        {
            if (isAction == false)
            {
                if (findSameSlotInfo().Count > 0)
                {
                    isAction = true;
                    StartCoroutine("playGuide");
                }
            }
        }
        else
        {
            refreshTime++;
            // The test is equality, so if no pair exists at 30 the counter keeps rising and the
            // check does not repeat until a drag event resets it.
            if (refreshTime == 30)
            {
                if (!app.appData.mergeData.isInBattleSence && findSameSlotInfo().Count > 0)
                {
                    refreshTime = 0;
                    isGuide = true;
                }
            }
        }
    }

    /// <summary>
    /// Shows the hand on the first slot of a pair and plays the press animation, then slides it to
    /// the second slot. It plays the release animation and hides. For example, slots 250 units
    /// apart take 0.5 s at speed 500.
    /// </summary>
    IEnumerator playGuide()
    {
        this.guideTips.SetActive(true);
        List<SlotInfo> allSlotInfo = this.findSameSlotInfo();
        guideTips.transform.position = slots[allSlotInfo[0].index].transform.position;
        armature.animation.Play("tuodong_1", 1);
        yield return new WaitForSeconds(0.8f);
        float distance = Vector3.Distance(slots[allSlotInfo[0].index].transform.position, slots[allSlotInfo[1].index].transform.position);
        float time = distance / speed;
        Vector3 direction = (slots[allSlotInfo[1].index].transform.position - slots[allSlotInfo[0].index].transform.position).normalized;
        // Moves frame by frame for distance / speed seconds, so the last step can pass the target
        // by up to one frame's movement.
        while (time > 0)
        {
            guideTips.transform.position += direction * speed * Time.deltaTime;
            time -= Time.deltaTime;
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        armature.animation.Play("tuodong_2", 2);
        yield return new WaitForSeconds(0.8f);
        guideTips.SetActive(false);
        // Clearing isAction while isGuide stays true lets secondUpdate start the loop again.
        isAction = false;
    }

    private void stopGuide()
    {
        // Acts only while the coroutine runs. Clearing isGuide means the guide returns only
        // through step 5 or the idle count.
        if (isAction)
        {
            isAction = false;
            isGuide = false;
            guideTips.SetActive(false);
            StopCoroutine("playGuide");
        }
    }

    private List<SlotInfo> findSameSlotInfo()
    {
        int len = app.appData.mergeData.slots.Count;
        int firstIndex = -1;
        int secondIndex = -1;

        var list = app.appData.mergeData.slots;
        List<SlotInfo> resultList = new List<SlotInfo>();

        SlotInfo slotInfo = null;
        // Looks for a weapon whose level (PropId − 10000) is at most the merge level, plus a later
        // slot with the same PropId. The outer loop does not stop, so the last such slot wins with
        // its first match. For example, pairs at (0,3) and (2,5) return slots 2 and 5. The result
        // is either empty or two slots.
        for (int i = 0; i < len; i++)
        {
            if (app.appData.mergeData.slots[i].propItemInfo != null && app.appData.mergeData.slots[i].propItemInfo.config.EquipType == EquipType.Weapon)
            {
                slotInfo = app.appData.mergeData.slots[i];

                if (slotInfo.propItemInfo != null && slotInfo.propItemInfo.PropId - 10000<=app.appData.mergeData.MergeLevel)
                {
                    for (int j = i + 1; j < len; j++)
                    {
                        if (list[j].propItemInfo != null)  {
                            if ( list[i].propItemInfo.PropId == list[j].propItemInfo.PropId)
                        {
                            firstIndex = i;
                            secondIndex = j;
                            break;
                        }
                        }
                        
                    }
                }
            }
        }


        if (firstIndex != -1)
        {
            resultList.Add(list[firstIndex]);
            resultList.Add(list[secondIndex]);
        }

        return resultList;
    }

    /// <summary>
    /// 获取购买武器中最低价格的那个id
    /// </summary>
    /// <returns></returns>
    private int GetBuyMaxId()
    {
        // Picks the weapon the buy button sells. A level ID up to 10003 gives FIRST_WEAPON. Levels
        // 4 and 5 search up to 10003, and 6 and 7 up to 10004. Higher levels search from seven
        // below the level, or from the unlock ID, up to one below the unlock ID.
        var min = MergeData.FIRST_WEAPON;
        var max = MergeData.FIRST_WEAPON;

        var levelId = app.appData.mergeData.MergeLevel + 10000;

        if (levelId <= 10003)
        {
            return MergeData.FIRST_WEAPON;
        }
        else if (levelId == 10004 || levelId == 10005)
        {
            max = 10003;
        }
        else if (levelId == 10006 || levelId == 10007)
        {
            max = 10004;
        }
        else
        {
            min = (levelId - 7 >= MergeData.FIRST_WEAPON ? levelId - 7 : app.appData.mergeData.UnlockId);
            max = app.appData.mergeData.UnlockId - 1;
        }

        return getMinCostPropId(min, max, max);
    }

    /// <summary>
    /// Starts from startId's price and scans IDs from min up to, but not including, max. A strictly
    /// lower price takes over, and on a tie the higher ID wins. Since startId is max, max itself is
    /// always a candidate; if 10004 and 10005 tie lowest, 10005 is chosen.
    /// </summary>
    int getMinCostPropId(int min, int max, int startId)
    {
        var config = app.configData.itemConfig[startId];
        BigInteger minPrice = app.appData.mergeData.GetCurrentPrice(config.ID, config.Gold);
        int minId = startId;
        for (int i = min; i < max; i++)
        {
            config = app.configData.itemConfig[i];
            if (minPrice == app.appData.mergeData.GetCurrentPrice(config.ID, config.Gold))
            {
                if (minId < i)
                {
                    minId = i;
                }
            }
            else if (minPrice > app.appData.mergeData.GetCurrentPrice(config.ID, config.Gold))
            {
                minPrice = app.appData.mergeData.GetCurrentPrice(config.ID, config.Gold);
                minId = i;
            }
        }

        return minId;
    }

    /// <summary>
    /// Reapplies all localized text: the income rate, the buy button and its price label.
    /// </summary>
    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        UpdateTotal();
        this.OnBuyCountChange(null);
        this.OnCoinCountChange(null);
    }
}
