/*
 * Runs a gift countdown on a "GiftObj" object that survives scene loads. Each Init starts a fresh
 * TimeControler from the cached gift's LastNum and passes its per-tick and finish callbacks to the
 * cached gift info. ShowTime writes a given time string into the CountDown label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivityUI : MonoBehaviour
{
    public static ActivityUI Instance;

    public Text CountDown;

    private TimeControler CountDownTC;

    public void Init()
    {
        Instance = this;
        GameObject TempObj = GameObject.Find("GiftObj");
        if (TempObj == null)
        {
            TempObj = new GameObject();
            TempObj.name = "GiftObj";
            CountDownTC = TempObj.AddComponent<TimeControler>();
            // Because the object survives scene loads, later Init calls find it by name and take
            // the else branch.
            DontDestroyOnLoad(TempObj);
        }
        else
        {
            CountDownTC = TempObj.GetComponent<TimeControler>();
            // The existing timer is destroyed and replaced rather than restarted, so the new
            // callbacks below are set on a fresh component.
            Destroy(CountDownTC);
            CountDownTC = TempObj.AddComponent<TimeControler>();
        }
        CountDownTC.StartTiming((int)(GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfo.LastNum));
        CountDownTC.myTimeIsOverHandle = GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfoOver;
        CountDownTC.myTimeHandle = GameAccountCahche.GetInstance().GameCacheInfo.CurGiftInfoTime;
    }

    public void ShowTime(string strTime)
    {
        CountDown.text = strTime;
    }
}
