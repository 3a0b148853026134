/*
 * Customer service panel that shows the platform's contact text, with buttons to copy that text to
 * the clipboard and, where the platform has one, to open the privacy page.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServiceMediator : BaseMediator
{
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnCopy;
    [SerializeField]
    private Button btnPrivacy;
    [SerializeField]
    private Text TextEmail;
    public override RSG.IPromise DoInit()
    {
        app.touchSystem.Regist(btnClose, OnCloseBtnClick);
        app.touchSystem.Regist(btnCopy, OnCopyBtnClick);
        app.touchSystem.Regist(btnPrivacy, OnPrivacyBtnClick);

        TextEmail.text = app.platformSystem.platformInfo.Contact;     
        btnPrivacy.gameObject.SetActive(app.platformSystem.platformInfo.IsHavePrivacy);
        return base.DoInit();
    }
    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }
    public override RSG.IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnCloseBtnClick()
    {
        // Removes only this mediator from its system, so the settings panel that opened it stays
        // up.
        system.RemoveBean(this);
    }

    private void OnCopyBtnClick()
    {
        app.platformSystem.SetClipboardData(app.platformSystem.platformInfo.Contact);
    }

    private void OnPrivacyBtnClick()
    {
        app.platformSystem.OpenPrivacy();
    }

}
