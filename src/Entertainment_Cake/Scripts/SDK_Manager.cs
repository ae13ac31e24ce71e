/*
 * Scene singleton that forwards ad, back-button, channel, event, payment and login requests to an
 * SdkBase, which Awake always sets to an SdkForAndroid. It also stores two ad switch strings in
 * KeyWord. The ad and back methods run ConfuseCode first; the other forwarders do not. Other
 * scripts reach it through the static instance, so its Awake must run before they call.
 */
using UnityEngine;

public class SDK_Manager : MonoBehaviour
{
    //单例模式
    private static SDK_Manager _instance;

    public static SDK_Manager instance
    {
        get { return _instance; }
        set { _instance = value; }
    }
    SdkBase sdk;

    //创建对象时即赋值
    void Awake()
    {      
        _instance = this;
		sdk = new SdkForAndroid();
		ConfuseCode();
    }

    //广告方面操作
    public void ShowBanner()
    {
		ConfuseCode();
		sdk.showBannerStatic();
    }
    public void ShowInsert()
    {
		ConfuseCode();
		sdk.showInsertStatic();
    }
    public void ShowNative()
    {
		ConfuseCode();
		sdk.showNativeStatic();
    }
    public void ShowNativeHall()
    {
		ConfuseCode();
		sdk.showNativeHallStatic();
    }

    public void ShowVideoStatic()
    {
		ConfuseCode();
		sdk.showVideoStatic();
    }

    public void CloseBanner()
    {
		ConfuseCode();
		sdk.closeBannerStatic();
    }

    public void OnPressBack()
    {
		ConfuseCode();
		sdk.onPressBack();
    }

    //获得渠道标识符
    public void GetModuleFlag()
    {
        sdk.getModuleFlag();
    }

    //事件统计上传
    public void SendEvent(string eventMsg)
    {
        sdk.sendEvent(eventMsg);
    }

    //支付请求
    public void PayPlatform(string orderID, string pName, string param, int money, int flag)
    {
        sdk.payPlatform(orderID, pName, param, money, flag);
    }

    //玩家登录
    public void Login()
    {
        sdk.login();        
    }

    //增加广告开关状态
    public void IsShowADButton(string isOrNot = "1")
    {
        Debug.Log("norroro isOrNot == "+isOrNot);
        KeyWord.instance.isShowOrNot = isOrNot;
    }

    //增加到显示广告的开关状态
    public void IsADButton(string isOrNot)
    {
        Debug.Log("norroro adButton sprite isOrNot == " + isOrNot);
        KeyWord.instance.adShow = isOrNot;
    }

    //胡乱计算
    public void ConfuseCode()
    {
        // The int overload of Random.Range excludes the upper bound, so a runs from 10 to 99999.
        // The loop sums 1 to a-1 (a = 10 gives 45), and the result is only logged.
        int a = Random.Range(10,100000);
        int c = 0;
        for (int i = 1; i < a; i++)
        {
            c = c + i;
        }
        Debug.Log(c);
    }
}
