/*
 * Base SDK whose virtual methods only log their own name. SdkForAndroid overrides each one to
 * reach the Java activity, and SDK_Manager calls them through an SdkBase reference.
 */
using UnityEngine;

public class SdkBase{
    //广告Banner
	public virtual void showBannerStatic(){
		Debug.Log("norroro SdkBase showBannerStatic()");
    }
    //广告插屏
	public virtual void showInsertStatic(){
		Debug.Log("norroro SdkBase showInsertStatic()");
    }
    //广告原生
	public virtual void showNativeStatic(){
		Debug.Log("norroro SdkBase showNativeStatic()");
    }
    //原生大厅
	public virtual void showNativeHallStatic(){
		Debug.Log("norroro SdkBase showNativeHallStatic()");
    }
    //广告视频
	public virtual void showVideoStatic(){
		Debug.Log("norroro SdkBase showVideoStatic()");
    }
    //关闭Banner
	public virtual void closeBannerStatic(){
		Debug.Log("norroro SdkBase closeBannerStatic()");
    }
    //点击退出
	public virtual void onPressBack(){
		Debug.Log("norroro SdkBase onPressBack()");
    }
    //获取渠道标识符
	public virtual void getModuleFlag(){
		Debug.Log("norroro SdkBase getModuleFlag()");
    }
    //事件统计
	public virtual void sendEvent(string eventMsg){
		// This log line lacks the prefix the others share, and eventMsg is not logged.
		Debug.Log("SdkBase sendEvent()");
    }
    //发起支付
	public virtual void payPlatform (string orderID, string pName, string param, int money, int flag){
		Debug.Log("norroro SdkBase payPlatform()");
    }
    //玩家登录
	public virtual void login(){
		Debug.Log("norroro SdkBase login()");
    }
}
