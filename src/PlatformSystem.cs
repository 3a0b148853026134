/*
 * Bridges the game to the native Android side through a static instance object fetched from a Java
 * activity class, and falls back to no-ops or defaults when not running on a phone. The
 * constructor sets realDevice, fetches the native instance and reads the channel on Android, and
 * only then builds platformInfo from Config.channelPlatform, so the detected channel is the one
 * used. Requests answered later return RSG promises: SetDevice and ThirdLoginCallBack complete
 * some of them, while the order list, pay and delivery promises are stored on app.Android_Call.
 */
using LitJson;
using System;
using UnityEngine;
using RSG;

public class PlatformSystem
{
    private BaseApp app;
    private AndroidJavaClass jc;
    public AndroidJavaObject androidInstance;
    /// <summary>
    /// Fallback height used by UpdateNotchHeight when the native query fails and isShowNotch is
    /// set.
    /// </summary>
    public const float NOTCH_HEIGHT = 80;
    public bool isShowNotch = false;

    private PlatformInfo _platformInfo;
    public PlatformInfo platformInfo { get => _platformInfo;}

    public PlatformSystem(BaseApp app)
    {
        #region 判断是不是上机
        this.app = app;
        // realDevice is true only for Android and iPhone players, so editor and desktop runs skip
        // every native call guarded by it.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            realDevice = true;
        }
        else
        {
            realDevice = false;
        }
        #endregion
        #region 安卓平台
        if (realDevice && Application.platform == RuntimePlatform.Android)
        {
            // androidInstance is read from the class's static field instance. GetChannel runs here
            // so Config.channelPlatform is updated before platformInfo is built below.
            jc = new AndroidJavaClass("com.ixvanor.unitylibrary.MainActivity");
            androidInstance = jc.GetStatic<AndroidJavaObject>("instance");
            GetChannel();
        }
        #endregion

        _platformInfo = PlatformInfo.Create(Config.channelPlatform);
        
    }
    
    public bool realDevice;

    #region 通用
    
    #region Native的通用调用
    public void NativeCall(string func)
    {
        if (!realDevice) return;
        androidInstance.Call(func);
    }

    public void NativeCall(string func, int arg)
    {
        if (!realDevice) return;
        androidInstance.Call(func, arg);
    }

    /// <summary>
    /// Returns default(T), such as 0 or null, when not on a device.
    /// </summary>
    public T NativeCall<T>(string func)
    {
        if (!realDevice) return default;
        return androidInstance.Call<T>(func);
    }
    #endregion
    #endregion

    #region 灵动岛高度
    /// <summary>
    /// Scales the native status bar height in pixels by 750 over the screen width, using integer
    /// arithmetic. For example, 96 pixels on a 1080-wide screen gives 72000 / 1080 = 66.
    /// </summary>
    public void UpdateNotchHeight()
    {
        try
        {
            if (androidInstance != null)
            {
                #region 安卓平台
                Config.NotchHeight = androidInstance.Call<int>("getStatusBarHeight") * 750 / Screen.width;
                #endregion
            }
        }
        catch (NullReferenceException ex)
        {
            // Only a NullReferenceException leads to the fallback, and only on a real device:
            // NOTCH_HEIGHT when isShowNotch is set, otherwise 0.
            if (realDevice) //如果获取灵动岛高度失败使用默认的灵动岛高度
            {
                Config.NotchHeight = isShowNotch ? NOTCH_HEIGHT : 0;
            }
        }
    }
    #endregion

    #region 获取渠道号
    public void GetChannel()
    {
        try
        {
            if (androidInstance != null)
            {
                #region 安卓平台
                AppLog.Log("获取安卓平台信息");
                var result = androidInstance.Call<string>("getChannelName");
                AppLog.Log("安卓平台 " + result);
                if (!String.IsNullOrEmpty(result))
                {
                    // The native name is upper-cased to match the ChannelPlatform members; an
                    // unknown name makes Enum.Parse throw ArgumentException, which is logged.
                    Config.channelPlatform = (ChannelPlatform)Enum.Parse(typeof(ChannelPlatform), result.ToUpper());
                }
                #endregion
            }
            else
            {
                // Without a native instance, only an iPhone player changes the channel; other
                // platforms keep the configured value.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    Config.channelPlatform = ChannelPlatform.APPLE;
                }
            }
        }
        catch (Exception ex) when (ex is NullReferenceException || ex is ArgumentException)
        {
            AppLog.Log(ex);
        }
    }
    #endregion

    #region 获取设备
    Promise<string> devicePromise;

    string device;

    /// <summary>
    /// Each call replaces the pending promise. It resolves at once if the device string is already
    /// known, otherwise on the next SetDevice.
    /// </summary>
    public Promise<string> GetDevice()
    {
        var promise = devicePromise = new Promise<string>();
        if (device != null)
        {
            SetDevice(device);
        }
        return promise;
    }

    /// <summary>
    /// Stores the value for later GetDevice calls and resolves the pending promise once, clearing
    /// it so a repeat call does nothing more.
    /// </summary>
    public void SetDevice(string device)
    {
        this.device = device;
        if (devicePromise != null)
        {
            devicePromise.Resolve(this.device);
            devicePromise = null;
        }
    }
    #endregion

    #region 登录

    Promise<bool> loginPromise;

    /// <summary>
    /// Only creates the promise, which ThirdLoginCallBack completes; a new call replaces any
    /// promise still pending.
    /// </summary>
    public Promise<bool> ThirdLogin()
    {
        loginPromise = new Promise<bool>();
        return loginPromise;
    }

    public void ThirdLoginCallBack(bool value)
    {
        if (loginPromise != null)
        {
            loginPromise.Resolve(value);
            loginPromise = null;
        }
    }
    #endregion

    #region 获取账号信息
    /// <summary>
    /// Resolves synchronously when the native call returns a non-empty string. An empty or null
    /// result leaves the promise pending.
    /// </summary>
    public Promise<string> GetAccountInfo()
    {
        var promise = new Promise<string>();
        try
        {
            if (androidInstance != null)
            {
                #region 安卓平台
                var result = androidInstance.Call<string>("getAccountInfo");
                if (!String.IsNullOrEmpty(result))
                {
                    promise.Resolve(result);
                }
                #endregion
            }
        }
        catch (NullReferenceException ex)
        {
            AppLog.Log(ex);
        }
        return promise;
    }
    #endregion

    #region 获取商品列表
    /// <summary>
    /// The promise is stored on app.Android_Call before the native call and is not resolved here.
    /// Off device it is returned unresolved.
    /// </summary>
    public Promise<object> GetOrderList()
    {
        var promise = new Promise<object>();
        try
        {
            if (androidInstance != null)
            {
                #region 安卓平台
                app.Android_Call.orderPromise = promise;
                androidInstance.Call("getOrderList");
                #endregion
            }
        }
        catch (NullReferenceException ex)
        {
            AppLog.Log(ex);
        }
        return promise;
    }
    #endregion

    #region 下单支付
    /// <summary>
    /// Unlike GetOrderList and Delivery, this stores the promise on app.Android_Call even when
    /// there is no native instance.
    /// </summary>
    public IPromise<object> pay(string orderId,string productId, double money)
    {  
        AppLog.Log("发起支付 orderId : " + orderId + " productId : " + productId +" money : "+ money);
        var promise = new Promise<object>();
        app.Android_Call.payPromise = promise;
        try
        {
            if (androidInstance != null)
            {
                #region 安卓平台
                androidInstance.Call("pay", orderId, productId, money);
                #endregion
            }
        }
        catch (NullReferenceException ex)
        {
            AppLog.Log(ex);
        }
        return promise;
    }
    #endregion

    #region 发货
    public IPromise<object> Delivery(string orderId)
    {
        AppLog.Log("发货请求 orderId : " + orderId);
        var promise = new Promise<object>();
        try
        {
            if (androidInstance != null)
            {
                #region 安卓平台
                app.Android_Call.deliveryPromise = promise;
                androidInstance.Call("delivery", orderId);
                #endregion
            }
        }
        catch (NullReferenceException ex)
        {
            AppLog.Log("Delivery : " + ex);
        }
        return promise;
    }
    #endregion

    #region 震动
    /// <summary>
    /// Passes time unchanged to the native vibrate call; only Android devices vibrate.
    /// </summary>
    public void zhendong(int time)
    {
        if (!realDevice) return;
        if (Application.platform == RuntimePlatform.Android)
        {
            #region 安卓平台
            androidInstance.Call("vibrate", time);
            #endregion
        }
    }
    #endregion

    #region 设置剪切板
    /// <summary>
    /// Shows a localized success or failure tip depending on the bool the native clipboard call
    /// returns.
    /// </summary>
    public void SetClipboardData(string text)
    {
        if (!realDevice) return;
        if (Application.platform == RuntimePlatform.Android)
        {
            #region 安卓平台
            var result = androidInstance.Call<bool>("setClipboardData", text);
            var str = result ? AppData.GetLangStr("copy_succeed") : AppData.GetLangStr("copy_fail");
            app.tipsSystem.Show(str);
            #endregion
        }
    }
    #endregion

    #region 打开WebView
    public void OpenWebView(string str)
    {
        if (!realDevice) return;
        androidInstance.Call("openWebView", str);
    }

    public void OpenPrivacy()
    {
        NativeCall("openPrivacy");
    }

    /// <summary>
    /// Off device this reports state 0.
    /// </summary>
    public int getDownloadState(int type)
    {
        if (!realDevice) return 0;
        return androidInstance.Call<int>("getDownloadState", type);
    }

    public void downloadApk(int type)
    {
        if (!realDevice) return;
        androidInstance.Call("downloadApk", type);
    }

    public void OpenLeisureArea()
    {
        if (!realDevice) return;
        androidInstance.Call("openLeisureArea");
    }
    #endregion
    #region 广点通
    /// <summary>
    /// The key is logged on every platform before the device check, but it is sent natively only on
    /// Android.
    /// </summary>
    public void reportEvent(string key)
    {
        AppLog.Log("上报广点通分级数据: " + key);
        if (!realDevice) return;
        if (Application.platform == RuntimePlatform.Android)
        {
            androidInstance.Call("reportEvent",key);
        }
    }
    #endregion
    
    #region CPS上报
    public void CpsReport(string key)
    {
        if (!realDevice) return;
        if (Application.platform == RuntimePlatform.Android)
        {
            androidInstance.Call("logDot",key);
        }
    }
    #endregion
    
    #region 退出
    public void quit()
    {
        Application.Quit();
    }
    #endregion
}
