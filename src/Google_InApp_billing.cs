/*
 * Bridges Unity to an Android Java billing class: Init creates the Java object and passes it a
 * JSON config, Pay sends a product request, and the Java side answers with a JSON string delivered
 * to Java_Call_Unity_OnPayCallBack. The singleton lives on a GameObject that persists across scene
 * loads. The object's name and the callback method's name are both sent in the init JSON, so the
 * Java side can address this object by name. Init must run before Pay, because Pay uses the Java
 * object that Init creates. The callback reports failures through PAY_RESULT_CALLBACK and, on
 * success, turns ads off and shows a message.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Google_InApp_billing : MonoBehaviour {

    const string GOOGLE_APP_ID = "YOUR_GOOGLE_APP_ID";
    const string GOOGLE_BASE64_KEY
        = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    /// <summary>
    /// Used both as the singleton GameObject's name and inside the init JSON, so the two must stay
    /// equal for the Java side to reach this object.
    /// </summary>
    const string UNITY_OBJECT_NAME = "Google_InApp_billing";
    /// <summary>
    /// Must match the name of the callback method below, since it is handed over to the Java side
    /// as a plain string.
    /// </summary>
    const string UNITY_CALL_BACK_NAME = "Java_Call_Unity_OnPayCallBack";

    static Google_InApp_billing mInstance = null;

    AndroidJavaObject _androidJavaObject;

    /// <summary>
    /// Only Success and Cancel are ever passed to PAY_RESULT_CALLBACK by the callback; any non-zero
    /// CODE, including the Fail and TIMEOUT values, is reported as Cancel.
    /// </summary>
    enum ePAY_CODE
    {
        Success = 0,
        Cancel = -1,
        Fail =1,
        TIMEOUT = 2,
    }

    private System.Action<int> _pay_result;
    public System.Action<int> PAY_RESULT_CALLBACK
    {
        set { _pay_result = value; }
    }

    public static Google_InApp_billing Instatce
    {
        get
        {
            // Created lazily on first access and kept across scene loads, so later scenes share
            // the same Java object and result callback.
            if (mInstance == null)
            {
                var go = new GameObject(UNITY_OBJECT_NAME);
                mInstance = go.AddComponent<Google_InApp_billing>();

                DontDestroyOnLoad(go);
            }
            return mInstance;
        }
    }

    private long mPayCheckTime = 0;
    private bool mDoCheck = false;
    public void Init()
    {
        _androidJavaObject = new AndroidJavaObject("com.HAWK.libs.GoogleInAppBilling");
        _androidJavaObject.CallStatic("Unity_Call_Java_Init", ToInitJson());
    }

    /// <summary>
    /// The item ID travels as PAY_LOAD alongside the product ID; if Init has not run yet, the Java
    /// object is null and this call throws.
    /// </summary>
    public void Pay(string product_id, string itemID = "0")
    {
        JsonData jsonData = new JsonData();
        jsonData["PRODUCT_ID"] = product_id;
        jsonData["PAY_LOAD"] = itemID;

       
        D.Log("unity PRODUCT_ID = " + product_id);
        _androidJavaObject.CallStatic("Unity_Call_Java_Pay", jsonData.ToJson());
        
    }

    void Java_Call_Unity_OnPayCallBack(string str)
    {
        D.Log("unity str =" + str);
        JsonData jsonData = JsonMapper.ToObject(str);
		Dictionary<string, string> dict = new Dictionary<string, string>();
        Dictionary<string, object> dict1 = new Dictionary<string, object>();
		try
		{
            // A missing or non-integer CODE throws here and is caught below, where it is reported
            // as Cancel just like any non-zero code.
            int code = (int)jsonData["CODE"];
            D.Log("unity CODE:" + code);
            if (code != (int)ePAY_CODE.Success)
            {
                if (_pay_result != null)
                {
                    _pay_result((int)ePAY_CODE.Cancel);
                }

                if (ConstData.IsUseSDK)
                {
                    dict.Add("Fail", "BuyFail");
                    AppsFlyer.trackRichEvent("Fail", dict);

                    dict1["isSuccess"] = false;
                    Facebook.Unity.FB.LogAppEvent("PurchaseRemoveADS", null, dict1);
                }

                return;
            }
        }
		catch(Exception ex)
		{
			D.LogError("unity error:" + ex.Message);
            if (_pay_result != null)
            {
                _pay_result((int)ePAY_CODE.Cancel);
            }
            return;
		};

        //购买成功
        if (ConstData.IsUseSDK)
        {
            dict.Add("Success", "BuySuccess");
            AppsFlyer.trackRichEvent("Success", dict);

            dict1["isSuccess"] = true;
            Facebook.Unity.FB.LogAppEvent("PurchaseRemoveADS", null, dict1);
        }

        // Success path: clear the show-ads flag in the cached account info, and hide the start
        // screen's ad button only if that screen currently exists.
        GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS = false;
        if (StartUI.instance)
        {
            StartUI.instance._ADSBtn.gameObject.SetActive(GameAccountCahche.GetInstance().GameCacheInfo.IsShowADS);
        }
       
        // The message title and body text are taken from fixed entries of the cached tips table.
        MessageUI.CreateMessageUI(GameCache.GetInstance().TipsData[15].Desc, GameCache.GetInstance().TipsData[16].Desc);
       
    }

    /// <summary>
    /// Builds a single JSON object holding the debug flag, the app ID, the license key, and the
    /// object and method names the Java side needs for callbacks.
    /// </summary>
    private string ToInitJson()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        JsonWriter writer = new JsonWriter(sb);
        writer.WriteObjectStart();

        writer.WritePropertyName("IS_DEBUG");
        writer.Write(ConstData.IsDebug);

        writer.WritePropertyName("GOOGLE_APP_ID");
        writer.Write(GOOGLE_APP_ID);

        writer.WritePropertyName("GOOGLE_BASE64_KEY");
        writer.Write(GOOGLE_BASE64_KEY);

        writer.WritePropertyName("UNITY_OBJECT_NAME");
        writer.Write(UNITY_OBJECT_NAME);

        writer.WritePropertyName("UNITY_CALL_BACK_NAME");
        writer.Write(UNITY_CALL_BACK_NAME);
        writer.WriteObjectEnd();
        string json = sb.ToString();
        return json;
    }
}
