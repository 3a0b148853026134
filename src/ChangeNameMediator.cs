/*
 * Validates a new nickname typed by the player and applies it only after a rewarded video has been
 * watched to the end. The checks run in order: empty input closes silently, the unchanged name is
 * refused, the length must be 3 to 20, and the text must contain no sensitive word. Rejected input
 * is shown as a tip, and except for the unchanged-name case the field is cleared.
 */
using UnityEngine;
using RSG;

public class ChangeNameMediator : BaseMediator {

    private int MaxLimit = 20;
    private int MinLimit = 3;

    public GameObject inputField;
    [SerializeField]
    private UnityEngine.UI.Button btnOk;

    private string ResultStr;
    /// <summary>
    /// Static and reloaded from config on every check, so it always reflects the current config
    /// data.
    /// </summary>
    private static string[] SentiWords ;

    public override IPromise DoInit() {
        app.touchSystem.Regist(btnOk, CheckName);
        return base.DoInit();
    }

    public void CheckName() {
        string inputText = inputField.GetComponent<UnityEngine.UI.InputField>().text;
        if(inputText == ""){
            closeUI();
            return;
        }
        if (inputText == app.appData.userInfo.nick) {
            ShowErrorTips(AppData.GetLangStr("ChangeName_CN_101"));
            return;
        }
        //限制输入长度
        if (inputText.Length > MaxLimit || inputText.Length < MinLimit) {
            ShowErrorTips(AppData.GetLangStr("ChangeName_CN_104"));
            inputField.GetComponent<UnityEngine.UI.InputField>().text = "";
            return;
        }

        //改名字 过敏感测试
        if (OnValueChanged(inputText)) {
            //改名字 看视频判定
            app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) => {
                if (isOver) {
                    // The nick is set, committed for listeners and then saved, and the success tip
                    // is shown before the screen closes.
                    app.appData.userInfo.nick = inputText;
                    app.appData.userInfo.commit();
                    new SaveUserInfoCmd(app).Send();

                    ShowErrorTips(AppData.GetLangStr("ChangeName_CN_102"));
                    inputField.GetComponent<UnityEngine.UI.InputField>().text = "";
                    closeUI();
                }
            });
        } else {
            ShowErrorTips(AppData.GetLangStr("ChangeName_CN_100"));
            inputField.GetComponent<UnityEngine.UI.InputField>().text = "";
        }
    }

    //改名字 屏蔽文字
    public bool OnValueChanged(string text) {
        // Returns true when the text is allowed. A missing word list allows everything, and empty
        // entries are skipped because every string contains the empty string.
        SentiWords = app.configData.SensitiveWordsData;
        if (SentiWords == null) return true;
        foreach (string word in SentiWords) {
            if (text.Contains(word)) {
                if (!word.Equals(""))
                    return false;
            }
        }
        return true;
    }

    private void ShowErrorTips(string errorStr) {
        app.tipsSystem.Show(errorStr);
    }

    public override IPromise DoStart() {
        return base.DoStart();
    }

    public override IPromise DoStop() {
        Destroy(gameObject);
        return base.DoStop();
    }

    public void closeUI() {
        stage.RemoveBean(system);
    }

}
