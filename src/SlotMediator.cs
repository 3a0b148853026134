/*
 * Shows one merge-grid slot and relays pointer input on it. setData binds a SlotInfo, subscribes
 * to that slot's events and to merge-level changes, and draws the slot through OnWeapChange.
 * OnWeapChange is the single redraw path, and item changes, merge-level changes and language
 * changes all go back through it. The pointer handlers raise C# events, passing either this
 * mediator or the pointer position, so the owning view can run drag, drop and click logic. DoStop
 * removes the handlers that setData added, so setData must run before DoStop.
 */
using System;
using RSG;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SlotMediator : BaseMediator, IInitializePotentialDragHandler, IDragHandler, IPointerClickHandler, IDropHandler,
    IBeginDragHandler, IEndDragHandler
{
    public Image Bg;
    public Image Icon;
    public Text Level;
    [SerializeField] private Image Lock;
    [SerializeField] private Text limitTxt;
    [SerializeField] private Sprite[] bgSprites=new Sprite[5];
    [SerializeField] private GameObject moneyTips;
    
    [SerializeField] private Animation boxShake;

    public GameObject AdIcon;

    private AnimationState shake;

    private Transform moveObj;

    public SlotInfo slotInfo;
    internal void setData(SlotInfo slotInfo)
    {
        // The animation must contain a state named "shake". It is fetched here because
        // OnWeapChange, called below, already uses it.
        shake = boxShake["shake"];
        this.slotInfo = slotInfo;
        this.slotInfo.regist("Weap-change", OnWeapChange);
        slotInfo.regist("add-money", OnMoneyAdd);
        slotInfo.regist("high-light", OnHightLight);
        slotInfo.regist("selected",OnSelected);
        slotInfo.regist("show",OnShow);
        app.appData.mergeData.regist("mergelevel-change", OnMergeLevelChange);
        
        // The background stays hidden until a "high-light" event shows it.
        Bg.gameObject.SetActive(false);
        Icon.gameObject.SetActive(false);

        // The argument is null because these handlers ignore it when called directly, and the slot
        // must be drawn before any event arrives.
        OnWeapChange(null);
        OnMergeLevelChange(null);

        // Rewinds and disables the shake so that non-box items stay still; only the two box types
        // turn it back on below.
        shake.time = 0;
        shake.enabled = false;
        //如果是箱子 添加抖动动画
        if (slotInfo != null&&slotInfo.propItemInfo!=null)
        {
            if (slotInfo.propItemInfo.config.Type == ItemType.Weapon_Box||slotInfo.propItemInfo.config.Type==ItemType.Solid_Box)
            {
                // Sample applies the rewound pose at once, before the state is enabled.
                boxShake.Sample();
                shake.enabled = true;
            }
        }
    }
    /// <summary>
    /// obj[0] must be a bool. A selected slot keeps its icon colour but drops to half alpha.
    /// </summary>
    private void OnSelected(object[] obj)
    {
        bool isSelect = (bool) obj[0];
        if (isSelect)
        {
            Icon.color = new Color(Icon.color.r, Icon.color.g, Icon.color.b, 0.5f);
        }
        else
        {
            Icon.color = new Color(Icon.color.r, Icon.color.g, Icon.color.b, 1.0f);
        }
    }
    /// <summary>
    /// obj[0] must be a bool, and it toggles the background image directly.
    /// </summary>
    private void OnHightLight(object[] obj)
    {
        var highLight = (bool) obj[0];
        Bg.gameObject.SetActive(highLight);
    }

    /// <summary>
    /// Draws one of three states: an empty slot hides everything, a Merge_Lock item shows the lock
    /// graphic, and any other item shows its icon and level.
    /// </summary>
    private void OnWeapChange(object[] obj)
    {
        if (slotInfo.propItemInfo != null)
        {
            if (slotInfo.propItemInfo.config.Type == ItemType.Merge_Lock)
            {
                // Reads the slot before this one, so a lock slot must have an index of at least 1.
                SlotInfo preSlot = app.appData.mergeData.slots[slotInfo.index-1];
                // The unlock level is config entry 40 + index, so index 9 uses entry 49. The
                // branches below read entries 48 to 51 for indices 8 to 11, which are the same
                // entries.
                int limitLevel = app.configData.gameConfig[40 + slotInfo.index].Value;
                //前一个格子无解锁道具
                if (preSlot.propItemInfo==null||preSlot.propItemInfo.config.Type!=ItemType.Merge_Lock)
                {
                    // The level has been reached, so the slot shows an unlockable sprite with no
                    // tip text.
                    if (app.appData.mergeData.MergeLevel>=limitLevel)
                    {
                        limitTxt.gameObject.SetActive(false);
                        
                        if (slotInfo.index==10)
                        {
                            Lock.sprite = bgSprites[2];
                        }
                        else if(slotInfo.index==11)
                        {
                            Lock.sprite = bgSprites[3];
                        }else
                        {
                            // For example, index 8 uses bgSprites[1] and index 9 uses
                            // bgSprites[2]. index - 7 must stay within the five sprites.
                            Lock.sprite = bgSprites[slotInfo.index-7];
                        }
                        // The ad icon is hidden whenever IsAdWipe returns true.
                        AdIcon.SetActive(!app.adSystem.IsAdWipe());
                    }
                    else
                    {
                        if (slotInfo.index==8)
                        {
                            limitLevel=app.configData.gameConfig[48].Value;
                        }
                        else if(slotInfo.index==9)
                        {
                            limitLevel=app.configData.gameConfig[49].Value;
                        }
                        else if(slotInfo.index==10)
                        {
                            limitLevel=app.configData.gameConfig[50].Value;
                        }
                        else if(slotInfo.index==11)
                        {
                            limitLevel=app.configData.gameConfig[51].Value;
                        }
                        
                        // The localized tip gets limitLevel as its format argument. bgSprites[4]
                        // is the locked sprite in both not-yet-unlockable cases.
                        limitTxt.text = string.Format(AppData.languageData.GetString("comp_lockedTip"),limitLevel);
                        limitTxt.gameObject.SetActive(true);
                        Lock.sprite = bgSprites[4];
                        AdIcon.SetActive(false);
                    }
                }
                //前一个格子解锁道具可以合成使用
                else
                {
                    // The previous slot is still locked, so this slot shows the locked tip
                    // whatever the merge level.
                    if (slotInfo.index==8)
                    {
                        limitLevel=app.configData.gameConfig[48].Value;
                    }
                    else if(slotInfo.index==9)
                    {
                        limitLevel=app.configData.gameConfig[49].Value;
                    }
                    else if(slotInfo.index==10)
                    {
                        limitLevel=app.configData.gameConfig[50].Value;
                    }
                    else if(slotInfo.index==11)
                    {
                        limitLevel=app.configData.gameConfig[51].Value;
                    }
                    
                    limitTxt.text = string.Format(AppData.languageData.GetString("comp_lockedTip"),limitLevel);
                    limitTxt.gameObject.SetActive(true);
                    Lock.sprite = bgSprites[4];
                    AdIcon.SetActive(false);
                }
            
                Lock.gameObject.SetActive(true);
                // The lock sprites can differ in size, so the image is resized to the chosen
                // sprite.
                Lock.SetNativeSize();
            }
            else
            {
                AdIcon.SetActive(false);
                Lock.gameObject.SetActive(false);
                limitTxt.gameObject.SetActive(false);
                
                Icon.gameObject.SetActive(true);
                
                Icon.sprite = app.assetSystem.LoadItemIconAsset(slotInfo.propItemInfo.config.Icon);
                // The level is the item id minus 10000, so 10005 shows "5". The next check clears
                // it for items whose EquipType is not Weapon.
                Level.text = (slotInfo.propItemInfo.PropId-10000).ToString();

                if (slotInfo.propItemInfo.config.EquipType!=EquipType.Weapon)
                {
                    Level.text = "";
                }
                //箱子 抖动动画
                shake.time = 0;
                shake.enabled = false;
                // Stops any running shake first, so a slot that changed from a box to another item
                // stops shaking.
                boxShake.Stop();
                if (slotInfo != null&&(slotInfo.propItemInfo.config.Type == ItemType.Weapon_Box|| slotInfo.propItemInfo.config.Type==ItemType.Solid_Box))
                {
                    boxShake.Sample();
                    shake.enabled = true;
                }
            }
        }
        else
        {
            AdIcon.SetActive(false);
            Lock.gameObject.SetActive(false);
            limitTxt.gameObject.SetActive(false);
            Icon.gameObject.SetActive(false);
            Level.text ="";
        }
    }

    /// <summary>
    /// Redraws because the lock tip is localized. It returns early if no slot has been bound yet.
    /// </summary>
    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);

        if (slotInfo == null) return;
        OnWeapChange(null);
    }

    /// <summary>
    /// A new merge level can cross a slot's unlock threshold, so the lock state is redrawn.
    /// </summary>
    private void OnMergeLevelChange(object[] obj)
    {
        OnWeapChange(null);
    }

    private void OnMoneyAdd(object[] obj)
    {
        moneyTips.SetActive(true);
        // The amount arrives as obj[0] and is passed on as text.
        moneyTips.GetComponent<MoneyTipMediator>().SetData(obj[0].ToString());
    }

    private void OnShow(object[] obj)
    {
        // obj[0] must be a bool. Only the icon is toggled; lock and level stay as they are.
        Icon.gameObject.SetActive((bool)obj[0]);
    }

    /// <summary>
    /// Removes the same handlers that setData registered.
    /// </summary>
    public override IPromise DoStop()
    {
        slotInfo.unregist("Weap-change", OnWeapChange);
        slotInfo.unregist("add-money", OnMoneyAdd);
        slotInfo.unregist("show",OnShow);
        slotInfo.unregist("high-light", OnHightLight);
        slotInfo.unregist("selected",OnSelected);
        app.appData.mergeData.unregist("mergelevel-change", OnMergeLevelChange);

        return base.DoStop();
    }
    
    public delegate void onInitializePotentialDrag(SlotMediator selectSlot);

    public event onInitializePotentialDrag InitializePotentialDrag;

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
    }

    public delegate void onDrag(Vector3 pos);

    public event onDrag Drag;

    /// <summary>
    /// A drag starts only from a slot that holds an item. It raises InitializePotentialDrag, while
    /// the empty OnInitializePotentialDrag handler does nothing.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (slotInfo != null && slotInfo.propItemInfo != null)
        {
            if (InitializePotentialDrag != null)
            {
                InitializePotentialDrag(this);
            }
        }
    }

    /// <summary>
    /// Forwards the pointer's screen position, widened to a Vector3 with z = 0, only while the slot
    /// holds an item.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (slotInfo != null && slotInfo.propItemInfo != null)
        {
            if (Drag != null)
            {
                Drag(eventData.position);
            }
        }
    }

    public delegate void onEndDrag(SlotMediator slotMediator);

    public event onEndDrag EndDrag;

    /// <summary>
    /// Raised only when the slot holds an item, which mirrors OnBeginDrag.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (slotInfo != null && slotInfo.propItemInfo != null)
        {
            if (EndDrag != null)
            {
             
                EndDrag(this);
            }
        }
    }

    public delegate void onDrop(SlotMediator slotMediator);

    public event onDrop Drop;

    /// <summary>
    /// Unlike the drag handlers, this has no item check, so a drop can land on an empty slot.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (Drop != null)
        {
            Drop(this);
        }
    }

    public delegate void onPointerClick(SlotMediator slotMediator);

    public event onPointerClick PointerClick;

    /// <summary>
    /// Clicks are forwarded only for items that are not weapons; empty slots and weapons are
    /// ignored.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (slotInfo == null|| slotInfo.propItemInfo == null) return;

        if (slotInfo.propItemInfo.config.EquipType==EquipType.Weapon) return;
        
        if (PointerClick != null)
        {
            PointerClick(this);
        }
    }
}
