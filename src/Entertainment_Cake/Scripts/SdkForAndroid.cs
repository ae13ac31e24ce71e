/*
 * SdkBase implementation that fetches the current Unity player activity once, in its constructor.
 * Each SDK call then becomes a Java call of the same name on that activity, after the C# side is
 * logged. All calls go through Call, which skips the call when the activity is null and logs any
 * exception as a warning, so a failing Java call does not propagate into game code.
 */
using UnityEngine;

public class SdkForAndroid : SdkBase
{
    private AndroidJavaClass jc;
    private AndroidJavaObject jo;

    /// <summary>
    /// Runs once per SDK_Manager.Awake. It sits outside the try in Call, so an exception while
    /// reaching the Java class here is not caught.
    /// </summary>
    public SdkForAndroid()
    {
        //获得UnityPlayer的Activity对象
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    //使用对象调用对象方法  funcName：在对象里声明的方法 args：方法需要的参数
    private void Call(string funcName,params object[] args)
    {
        try
        {
            if(jo != null)
            {
                // args becomes the Java parameter list, so its count and types must match a method
                // on the activity; payPlatform, for example, passes three strings and then two
                // ints.
                jo.Call(funcName,args);
            }
        }
        catch(System.Exception e)
        {
            Debug.LogWarning(e.Message);
        }
    }

    //广告Banner
    public override void showBannerStatic()
    {
        Debug.Log("norroro SdkForAndroid showBannerStatic()");
        Call("showBannerStatic");
    }

    //广告插屏
    public override void showInsertStatic()
    {
        Debug.Log("norroro SdkForAndroid showInsertStatic()");
        Call("showInsertStatic");
    }

    //广告原生
    public override void showNativeStatic()
    {
        Debug.Log("norroro SdkForAndroid showNativeStatic()");
        Call("showNativeStatic");
    }

    //原生大厅
    public override void showNativeHallStatic()
    {
        Debug.Log("norroro SdkForAndroid showNativeHallStatic()");
        Call("showNativeHallStatic");
    }

    //广告视频
	public override void showVideoStatic(){
		Debug.Log("norroro SdkForAndroid showVideoStatic()");
        Call("showVideoStatic");
    }

    //关闭Banner
	public override void closeBannerStatic(){
		Debug.Log("norroro SdkForAndroid closeBannerStatic()");
        Call("closeBannerStatic");
    }

    //点击退出
	public override void onPressBack(){
		Debug.Log("norroro SdkForAndroid onPressBack()");
        Call("onPressBack");
    }

    //获取渠道标识符
	public override void getModuleFlag(){
		Debug.Log("norroro SdkForAndroid getModuleFlag()");
        Call("getModuleFlag");
    }

    //事件统计
	public override void sendEvent(string eventMsg){
		Debug.Log("norroro SdkForAndroid sendEvent()");
        Call("sendEvent", eventMsg);
    }

    //发起支付
	public override void payPlatform (string orderID, string pName, string param, int money, int flag){
		Debug.Log("norroro SdkForAndroid payPlatform()");
        Call("payPlatform", orderID, pName, param, money, flag);
    }
    //玩家登录
	public override void login(){
		Debug.Log("norroro SdkForAndroid login()");
        Call("login");
    }
}
