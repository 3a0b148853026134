/*
 * Drives the reward popup. DoInit wires the collect, text and double-reward buttons, and DoStart
 * either lays out the reward tiles at once or first shows a box for 1.5 seconds. ShowReward builds
 * one RewardItemMediator tile per entry, merging all coin entries into a single tile and all
 * diamond entries into another. Collecting applies every reward once, while the ad-gated button
 * applies doubled amounts after a completed rewarded video. Both paths remove the reward system
 * from the stage only after the user-info save resolves, and DoStop then destroys the view and
 * runs the data's hander callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;

public class RewardMediator : BaseMediator
{
    [SerializeField] private Text TitleTxt;
    public GameObject RewardItem;
    public GameObject RewardContent;
    public GameObject BoxAniParent;
    public GameObject RewardParent;
    public Image BoxIcon;
    public Image BoxMask;
    public Button BtnReward;
    public Button txtBtn;
    public Button BtnThird;
    public GameObject thirdContent;
    public GameObject ImgAd;
    /// <summary>
    /// Assigned in DoInit from the system data, which RewardSystem registers before adding this
    /// mediator.
    /// </summary>
    private RewardData rewardData;

    public override RSG.IPromise DoInit()
    {
        rewardData = (RewardData)systemData;
        app.touchSystem.Regist(BtnReward, OnRewardClick);
        app.touchSystem.Regist(txtBtn, OnRewardClick);
        app.touchSystem.Regist(BtnThird, OnDoubleClick);
        
        ImgAd.SetActive(!app.adSystem.IsAdWipe());
        
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        BoxAniParent.SetActive(false);
        RewardParent.SetActive(false);
   
        // A getType of 0 shows the rewards immediately; any other value shows the box first.
        if (rewardData.getType == 0)
        {
            ShowReward();
        }
        else
        {
            // The box sprite and its mask are looked up by the string form of boxType, with the
            // mask using a "_mask" suffix.
            BoxIcon.sprite = app.assetSystem.LoadRewardSpriteAsset(rewardData.boxType.ToString());
            BoxMask.sprite = app.assetSystem.LoadRewardSpriteAsset(rewardData.boxType.ToString()+"_mask");
            // After 1.5 seconds the box is hidden and the reward tiles are shown.
            app.updateSystem.regist(new DelayAction(1.5f, ()=>{

                OnAnimationEventHandler();
            }));
            BoxAniParent.SetActive(true);
            app.audioSystem.PlaySound("reward");
        }
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        // Unity defers Destroy to the end of the frame, so the callback below still runs.
        Destroy(gameObject);
        if(rewardData.hander!=null){
            rewardData.hander();
        }
        return base.DoStop();
    }

    private void OnAnimationEventHandler()
    {
        BoxAniParent.SetActive(false);
        ShowReward();
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        // The data is only assigned in DoInit, so an earlier language event has nothing to show.
        if(rewardData==null){
            return;
        }
        TitleTxt.text = rewardData.rewardType == 1 ? AppData.GetLangStr("reward_congrat") : AppData.GetLangStr("reward_unlockRole");

    }

    /// <summary>
    /// Both branches first show the reward panel. The single-role branch switches to the plain
    /// collect button, and every other case keeps the double-reward area visible.
    /// </summary>
    private void ShowReward()
    {
        app.adSystem.ShowScreenInsertion(false);
        BigInteger coin = 0;
        int diamond = 0;
        int coinIndex = 0;
        int diamondIndex = 0;
        RewardParent.SetActive(true);
        List<RewardInfo> list = new List<RewardInfo>();
        thirdContent.SetActive(true);
        BtnReward.gameObject.SetActive(false);
        // A reward of exactly one role gets a single tile and only the plain collect button; the
        // title text is set only in this branch.
        if (rewardData.rewardList.Count == 1&&app.configData.roleConfig.ContainsKey(rewardData.rewardList[0].ItemId))
        {
            thirdContent.SetActive(false);
            BtnReward.gameObject.SetActive(true);
            TitleTxt.text = rewardData.rewardType == 1 ? AppData.GetLangStr("reward_congrat") : AppData.GetLangStr("reward_unlockRole");
            RewardItemMediator item = GameObject.Instantiate(RewardItem,RewardContent.transform).GetComponent<RewardItemMediator>();
            system.AddMediator(item);
            item.SetData (rewardData.rewardList[0]);
        }
        else
        {
            // The first pass keeps role and ordinary entries as they are, keeps only the first
            // coin entry and the first diamond entry, and sums every coin and diamond count.
            // Example: coin entries of 100 and 50 plus one diamond entry of 5 leave one coin and
            // one diamond entry in the list, with coin = 150 and diamond = 5.
            for (int i = 0; i < rewardData.rewardList.Count; i++)
            {
                if(app.configData.roleConfig.ContainsKey(rewardData.rewardList[i].ItemId)){
                    list.Add(rewardData.rewardList[i]);
                }else{
                    if (app.configData.itemConfig[rewardData.rewardList[i].ItemId].Type == ItemType.Coin)
                    {
                        coin += rewardData.rewardList[i].Count;
                        if (coinIndex == 0)
                        {
                            list.Add(rewardData.rewardList[i]);
                            coinIndex++;
                        }
                        
                    }else if(app.configData.itemConfig[rewardData.rewardList[i].ItemId].Type == ItemType.Diamond){
                        // Diamond counts are cast to int before summing, while coins stay
                        // BigInteger.
                        diamond += (int)rewardData.rewardList[i].Count;
                        if (diamondIndex == 0)
                        {
                            list.Add(rewardData.rewardList[i]);
                            diamondIndex++;
                        }
                    }else{
                        list.Add(rewardData.rewardList[i]);
                    }
                }
            }

            // With 16 or more tiles, the content's pivot moves to its top edge, so any size change
            // grows it downward from the top.
            if (list.Count >= 16)
            {
                RewardContent.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
            }

            // The second pass gives each tile a copy of its entry. The kept coin or diamond entry
            // receives the summed total in place of its own count, so rewardData.rewardList itself
            // is left unchanged.
            for (int i = 0; i < list.Count; i++)
            {
                RewardInfo info = new RewardInfo();
                info.Count = list[i].Count;
                if (!app.configData.roleConfig.ContainsKey(list[i].ItemId))
                {
                    ItemConfig itemConfig = app.configData.itemConfig[list[i].ItemId];
                    if (itemConfig.Type == ItemType.Coin)
                    {
                        info.Count = coin;
                    }

                    if (itemConfig.Type == ItemType.Diamond)
                    {
                        info.Count = diamond;
                    }
                }

                info.Quality = list[i].Quality;
                info.Level = list[i].Level;
                info.ItemId = list[i].ItemId;
                RewardItemMediator item = GameObject.Instantiate(RewardItem, RewardContent.transform)
                    .GetComponent<RewardItemMediator>();
                system.AddMediator(item);
                item.SetData(info);
            }
        }
    }

    /// <summary>
    /// Applies each reward once and skips entries with ItemId 0. A role id sets that role's status
    /// (2 when rewardType is 1, otherwise 1) and saves roles at once. Items accumulate into
    /// counters or the item list and are saved together after the loop.
    /// </summary>
    private void OnRewardClick()
    {
        BigInteger coin = 0;
        int diamond = 0;
        int itemCount = 0;
       
        rewardData.rewardList.ForEach(item =>
        {
            if (item.ItemId !=0)
            {
                if (app.configData.roleConfig.ContainsKey(item.ItemId))
                {
                    int roleId=item.ItemId;
                    RoleInfo role = app.appData.roles.Find(info => info.roleId == roleId);
                    role.status = rewardData.rewardType == 1 ? 2 : 1;
                    role.commit();
                    new SaveRoleInfoCmd(app).Send ();
                }
                else
                {
                    ItemConfig itemConfig = app.configData.itemConfig[item.ItemId];
                    ItemInfo itemInfo =null;
                    switch (itemConfig.Type)
                    {
                        case ItemType.Coin:
                            coin += item.Count;
                            break;
                        case ItemType.Diamond:
                            diamond += (int)item.Count;
                            break;
                        case ItemType.Equip:
                            // An already owned weapon is skipped and does not count toward
                            // itemCount. Any other equipment becomes a new item instance, with its
                            // skills and attributes initialised before it is added.
                            if (itemConfig.EquipType == EquipType.Weapon&&app.appData.itemData.items.Find(info =>info.config.ID == item.ItemId)!=null)
                            {//武器已经获取过
                            }else{
                                itemCount++;
                                itemInfo = ItemUtils.CreateItem(app, item.ItemId,(int)item.Count, item.Level, item.Quality);
                                SkillUtils.InitItemSkills(app, itemInfo);
                                AttributeUtils.RefreshSingleAttribute(itemInfo);
                                app.appData.itemData.AddItem(itemInfo);
                                // 更新任务
                                new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Equip, itemInfo.quality, 1);
                            }
                            break;
                        default:
                            // Stackable items add to the existing stack found by config id, or
                            // start a new stack when none exists.
                            itemCount++;
                            itemInfo = app.appData.itemData.GetItemByConfigId(item.ItemId);
                            if (itemInfo != null)
                            {
                                itemInfo.count += (int)item.Count;
                            }
                            else
                            {
                                itemInfo = ItemUtils.CreateItem(app, item.ItemId,(int)item.Count, item.Level, item.Quality);
                                app.appData.itemData.AddItem(itemInfo);
                            }
                            break;
                    }
                }
            }
        });
        
        // Coins are stored as a string of digits, so they are parsed, added as a BigInteger and
        // written back. Example: a stored "900" plus 150 becomes "1050".
        if (coin >0||diamond >0)
        {
            app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + coin).ToString();
            app.appData.userInfo.diamonds += diamond;
        }
        
        // Items are saved only when at least one item was added or stacked.
        if (itemCount > 0)
        {
            app.appData.itemData.ItemChange();
            app.appData.itemData.commit();
            new SaveItemInfoCmd(app).Send ();
        }
        
        // User info is saved in every case. The commit and the closing wait for the save promise,
        // so the popup stays open until the save resolves.
        new SaveUserInfoCmd(app).Send().Then(v => {
            app.appData.userInfo.commit();
            stage.RemoveBean(this.system);
      });
    }
    
    /// <summary>
    /// Logs an event, then plays a rewarded video. Rewards are granted only when the video
    /// completes (isOver is true); otherwise the popup stays open with nothing applied. The grant
    /// mirrors OnRewardClick but doubles coins, diamonds, stacks and non-weapon equipment.
    /// </summary>
    private void OnDoubleClick()
    {
        app.cpsSystem.EventRequest("100010", "1");
        app.adSystem.PlayRewardedVideoAd(1, (isOver,adType) =>
        {
            if (isOver)
            {
                app.cpsSystem.EventRequest("100011", "1");
                BigInteger coin = 0;
                int diamond = 0;
                int itemCount = 0;
       
                rewardData.rewardList.ForEach(item =>
                {
                    
                    if (item.ItemId !=0)
                    {
                        if (app.configData.roleConfig.ContainsKey(item.ItemId))
                        {
                            int roleId=item.ItemId;
                            RoleInfo role = app.appData.roles.Find(info => info.roleId == roleId);
                            // Roles are not doubled; they get the same status change as a normal
                            // collect.
                            role.status = rewardData.rewardType == 1 ? 2 : 1;
                            role.commit();
                            new SaveRoleInfoCmd(app).Send ();
                        }
                        else
                        {
                            ItemConfig itemConfig = app.configData.itemConfig[item.ItemId];
                            ItemInfo itemInfo =null;
                            switch (itemConfig.Type)
                            {
                                case ItemType.Coin:
                                    // Example: a 100-coin entry adds 200 here.
                                    coin += item.Count*2;
                                    break;
                                case ItemType.Diamond:
                                    diamond += (int)item.Count*2;
                                    break;
                                case ItemType.Equip:
                                    if (itemConfig.EquipType == EquipType.Weapon&&app.appData.itemData.items.Find(info =>info.config.ID == item.ItemId)!=null)
                                    {//武器已经获取过
                                    }else{
                                        itemCount++;
                                        // Equipment is doubled by creating two separate items, and
                                        // a weapon, owned only once, by one. The task counter still
                                        // advances by one.
                                        for (int i=0;i<(itemConfig.EquipType == EquipType.Weapon ? 1 : 2);i++){
                                            itemInfo = ItemUtils.CreateItem(app, item.ItemId,(int)item.Count, item.Level, item.Quality);
                                            SkillUtils.InitItemSkills(app, itemInfo);
                                            AttributeUtils.RefreshSingleAttribute(itemInfo);
                                            app.appData.itemData.AddItem(itemInfo);
                                        }
                                        // 更新任务
                                        new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Equip, itemInfo.quality, 1);
                                    }
                                    break;
                                default:
                                    // Stacks grow by twice the count. A new stack is created with
                                    // the count and then raised once more, so a count of 3 ends at
                                    // 6 either way.
                                    itemCount++;
                                    itemInfo = app.appData.itemData.GetItemByConfigId(item.ItemId);
                                    if (itemInfo != null)
                                    {
                                        itemInfo.count += (int)item.Count*2;
                                    }
                                    else
                                    {
                                        itemInfo = ItemUtils.CreateItem(app, item.ItemId,(int)item.Count, item.Level, item.Quality);
                                        app.appData.itemData.AddItem(itemInfo);
                                        itemInfo.count += (int)item.Count;
                                    }
                                    break;
                            }
                        }
                    }
                });
        
                if (coin >0||diamond >0)
                {
                    app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + coin).ToString();
                    app.appData.userInfo.diamonds += diamond;
                }
        
                if (itemCount > 0)
                {
                    app.appData.itemData.ItemChange();
                    app.appData.itemData.commit();
                    new SaveItemInfoCmd(app).Send ();
                }
                
                new SaveUserInfoCmd(app).Send().Then(v => {
                    app.appData.userInfo.commit();
                    stage.RemoveBean(this.system);
                });
            }
        });
    }
}
