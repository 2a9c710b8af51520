/*
 * Countdown component. StartTiming sets the remaining seconds, and Update adds frame time and, for
 * every full second, decrements and passes the formatted remaining time to myTimeHandle. On
 * reaching zero it stops and calls myTimeIsOverHandle once.
 */
using System;
using UnityEngine;

/// <summary>
/// 倒计时：每秒回调一次剩余时间，结束时回调一次
/// </summary>
public class TimeControler : MonoBehaviour
{
    //是否显示小时 hh:mm:ss，否则 mm:ss
    public bool IsShowHour = true;

    //剩余秒数
    public int fixedTime;

    public Action<string> myTimeHandle;
    public Action myTimeIsOverHandle;

    private bool IsTiming;
    private float Timer;

    /// <summary>
    /// 开始计时
    /// </summary>
    public void StartTiming(int time)
    {
        fixedTime = time;
        Timer = 0;
        IsTiming = true;
    }

    private void Update()
    {
        if (!IsTiming)
        {
            return;
        }
        Timer += Time.deltaTime;
        // The loop catches up after long frames: with Timer 2.3 and 5 seconds left it ticks twice,
        // leaving 3 and Timer 0.3. StartTiming(0) finishes on the next Update without a tick
        // callback.
        while (IsTiming && (fixedTime <= 0 || Timer >= 1f))
        {
            if (fixedTime > 0)
            {
                Timer -= 1f;
                fixedTime--;
                if (myTimeHandle != null)
                {
                    myTimeHandle(GetTimeStr(fixedTime));
                }
            }
            if (fixedTime <= 0)
            {
                IsTiming = false;
                if (myTimeIsOverHandle != null)
                {
                    myTimeIsOverHandle();
                }
            }
        }
    }

    private string GetTimeStr(int time)
    {
        if (IsShowHour)
        {
            // D2 pads to two digits: 3725 gives "01:02:05", or "62:05" without hours, since
            // minutes are not capped.
            return string.Format("{0:D2}:{1:D2}:{2:D2}", time / 3600, time % 3600 / 60, time % 60);
        }
        return string.Format("{0:D2}:{1:D2}", time / 60, time % 60);
    }
}
