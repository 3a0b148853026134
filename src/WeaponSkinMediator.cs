/*
 * Shows the skin list with one tab per weapon type. Init builds one card more than the longest
 * skin list, which leaves room for the default entry placed first for the role's own type; lists
 * of 3, 5 and 4 give 6 cards. Turning a tab on sets weaponType, which rebuilds the entries, hands
 * them to the cards in order and hides spare cards with null. Start selects the tab for
 * defaultWeaponType and shows a marker on each tab whose type HasNewSkin reports.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class WeaponSkinMediator : BaseMediator
{
    [SerializeField]
    private Button BtnClose;

    [SerializeField]
    private Toggle toggle1;
    [SerializeField]
    private Toggle toggle2;
    [SerializeField]
    private Toggle toggle3;

    [SerializeField]
    private GameObject red1;
    [SerializeField]
    private GameObject red2;
    [SerializeField]
    private GameObject red3;

    [SerializeField]
    private Transform contain;
    [SerializeField]
    private GameObject itemPrefab;

    private WeapinSkinSystemData skinSystemData;

    private WeaponType selected;

    public override IPromise DoInit()
    {
        skinSystemData = systemData as WeapinSkinSystemData;
        // Only a switch to on acts, so the tab being turned off is ignored.
        toggle1.onValueChanged.AddListener(delegate (bool v) { if (v) weaponType = WeaponType.Sword; });
        toggle2.onValueChanged.AddListener(delegate (bool v) { if (v) weaponType = WeaponType.Arch; });
        toggle3.onValueChanged.AddListener(delegate (bool v) { if (v) weaponType = WeaponType.Wand; });
        app.touchSystem.Regist(BtnClose, OnBtnCloseClick);

        int maxLength = 0;

        foreach (var pair in app.appData.weaponSkinData.weaponSkins)
        {
            if (pair.Value.Count > maxLength)
            {
                maxLength = pair.Value.Count;
            }
        }

        contain.DetachChildren();
        for (int i = 0; i < maxLength + 1; i++)
        {
            var item = Instantiate<GameObject>(itemPrefab);
            item.transform.SetParent(contain);
            var mediator = item.GetComponent<WeaponSkinItemMediator>();
            system.AddMediator(mediator);
            mediators.Add(mediator);
        }

        return base.DoInit();
    }

    private WeaponType weaponType
    {
        set
        {
            // Selecting the current type again changes nothing.
            if (selected == value)
            {
                return;
            }
            selected = value;

            List<WeaponSkinInfo> skins = new List<WeaponSkinInfo>();
            // defaultSkin is cleared on every change and rebuilt only for the role's own type, so
            // cards of another type never see a stale default. Its state is 2 when no skin of that
            // type is in use, otherwise 1.
            skinSystemData.defaultSkin = null;
            if (selected == skinSystemData.defaultWeaponType)
            {
                skinSystemData.defaultSkin = new WeaponSkinInfo();
                skinSystemData.defaultSkin.state = app.appData.weaponSkinData.GetUsedSkinByType(selected) == null ? 2 : 1;
                skinSystemData.defaultSkin.commit();
                skins.Add(skinSystemData.defaultSkin);
            }

            skins.AddRange(app.appData.weaponSkinData.weaponSkins[selected]);

            for (var i = 0; i < mediators.Count; i++)
            {
                mediators[i].data = skins.Count > i ? skins[i] : null;
            }
        }
    }
        public override IPromise DoStart()
    {
        // Turning a toggle on invokes its listener from DoInit, which sets weaponType and fills
        // the cards, so DoInit must have run first.
        switch (skinSystemData.defaultWeaponType)
        {
            case WeaponType.Sword:
                toggle1.isOn = true;
                break;
            case WeaponType.Arch:
                toggle2.isOn = true;
                break;
            case WeaponType.Wand:
                toggle3.isOn = true;
                break;
        }
        red1.SetActive(app.appData.weaponSkinData.HasNewSkin(WeaponType.Sword));
        red2.SetActive(app.appData.weaponSkinData.HasNewSkin(WeaponType.Arch));
        red3.SetActive(app.appData.weaponSkinData.HasNewSkin(WeaponType.Wand));
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        Destroy(itemPrefab);
        return base.DoStop();
    }

    private void OnBtnCloseClick()
    {
        stage.RemoveBean(system);
    }

    /// <summary>
    /// Cards in display order; card i receives the i-th entry built by the weaponType setter.
    /// </summary>
    List<WeaponSkinItemMediator> mediators = new List<WeaponSkinItemMediator>();
}
