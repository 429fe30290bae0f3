/*
 * Keeps a millisecond offset between the device clock and NTP time, so TimestampNow returns
 * network-corrected time, and raises a date-change message when that time crosses into a new day.
 * A fetch starts one background thread per configured NTP server. The first thread to answer sets
 * the shared flags, and a coroutine waits until that happens or a timeout clears the busy flag,
 * then interrupts the threads and reports the result. A scheduled check restarts fetching while
 * the time is not valid, and losing focus marks it invalid.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SydaVan.Core;
using UnityEngine;

public class WorldTimeManager : MonoBehaviour
{
  /// <summary>
  /// Set in Awake, and the object survives scene loads.
  /// </summary>
  public static WorldTimeManager Instance = null;

  bool mWorldTimeValid = false;
  long mOffsetTime = 0;//偏移量

  bool mIsGetingNetTime = false;//正在获取网络时间，避免冲突拿去别的操作
  bool mIsGetNetworkSuccess = false;
  Action mTimeoutAction;
  List<Thread> mGetTimeThreads;

  static string KEY_LAST_TIME_MANAGER_REFLASH_TIME = "KEY_LAST_TIME_MANAGER_REFLASH_TIME";
  long mLastReflashTime;//上一次刷新时间

  private void Awake()
  {
    Instance = this;
    DontDestroyOnLoad(gameObject);
  }

  // Start is called before the first frame update
  void Start()
  {
    SchedulerManager.Instance.Scheduler(() =>
    {
      if (!mIsGetingNetTime && !mWorldTimeValid)
      {
        StartCoroutine(GetWorldTime(null));
      }
    }, 5f, -1);
  }

  public System.Collections.IEnumerator UpdateWorldTime()
  {
    yield return StartCoroutine(GetWorldTime(null));
  }

  public System.Collections.IEnumerator GetWorldTime(Action<long> callback)
  {
    // Only one fetch runs at a time; a second caller gets no callback at all.
    if (mIsGetingNetTime)
    {
      Debug.LogWarning("当前正在更新世界时间，无法重复获取");
      yield break;
    }
    //删除掉上一次的定时操作
    mIsGetingNetTime = true;
    mIsGetNetworkSuccess = false;

    //开启线程获取Ntp
    mGetTimeThreads = new List<Thread>();
    foreach (string url in Config.NTP_SERVER_URL_LIST)
    {
      mGetTimeThreads.Add(GetNetworkTime(url));
    }

    if (mTimeoutAction != null)
    {
      SchedulerManager.Instance.RemoveScheduler(mTimeoutAction);
    }
    // If no thread answers in time, ThreadTimeout clears the busy flag, so the wait ends with
    // mIsGetNetworkSuccess still false.
    mTimeoutAction = SchedulerManager.Instance.SchedulerOnce(ThreadTimeout, 10f);

    //开启线程获取失败定时回调

    yield return new WaitUntil(() => { return mIsGetingNetTime == false; });

    //删除超时检测调用
    if (mTimeoutAction != null)
    {
      SchedulerManager.Instance.RemoveScheduler(mTimeoutAction);
    }
    //重置线程
    if (mGetTimeThreads != null)
    {
      // Slower threads are interrupted; one still blocked on its socket ends at its receive
      // timeout.
      foreach (Thread thread in mGetTimeThreads)
      {
        thread.Interrupt();
      }
      mGetTimeThreads = null;
    }

    if (mIsGetNetworkSuccess)
    {
      // The result is local time plus the offset; on failure the callback gets 0 instead.
      long timestamp = TimestampNow();
      Debug.Log("获取时间成功：" + Utils.TimestampToDateTime(timestamp, Config.TIMEZONE_OFFSET_HOUR).ToString());
      Debug.Log("误差值：" + mOffsetTime);
      callback?.Invoke(timestamp);
    }
    else
    {
      Debug.Log("获取时间失败");
      callback?.Invoke(0);
    }
  }

  void ThreadTimeout()
  {
    mIsGetingNetTime = false;
    mTimeoutAction = null;
  }

  Thread GetNetworkTime(string server)
  {
    Thread acceptedSocket = null;
    try
    {
      acceptedSocket = new Thread(new ParameterizedThreadStart(GetRemoteTime));
      acceptedSocket.IsBackground = true;//作为后台线程
      acceptedSocket.Start(server);
    }
    catch
    {
      acceptedSocket.Abort();
      Debug.LogWarning("线程错误");
    }
    return acceptedSocket;
  }

  void GetRemoteTime(object obj)
  {
    // With NTP checking off, the first thread to run reports success with a zero offset and makes
    // no network call.
    if (!Config.NTP_CHECK_ENBALE)
    {
      mOffsetTime = 0;
      mWorldTimeValid = true;
      mIsGetingNetTime = false;
      mIsGetNetworkSuccess = true;
      return;
    }

    string server = obj as string;
    try
    {
      //Send Packet
      byte[] ntpData = new byte[48];
      ntpData[0] = 0x1B;  //LeapIndicator = 0 (no warning), VersionNum = 3 (IPv4 only), Mode = 3 (Client Mode)
      System.Net.IPAddress[] address = System.Net.Dns.GetHostEntry(server).AddressList;
      System.Net.IPEndPoint ipEndPoint = new System.Net.IPEndPoint(address[0], 123);
      using System.Net.Sockets.Socket socket = new System.Net.Sockets.Socket(ipEndPoint.AddressFamily, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
      // Milliseconds. A silent server makes Receive throw after 4 s, and the catch leaves every
      // flag untouched.
      socket.ReceiveTimeout = 4000;
      socket.Connect(ipEndPoint);
      socket.Send(ntpData);
      socket.Receive(ntpData);
      socket.Close();
      // Bytes 40 to 47 hold the server's transmit time: whole seconds since 1900, then a 32-bit
      // fraction.
      ulong intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | (ulong)ntpData[43];
      ulong fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | (ulong)ntpData[47];
      // Converts the fraction to milliseconds. For example, 0x80000000 gives 0x80000000 * 1000 /
      // 2^32 = 500 ms.
      var milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);
      long offsetTime = Utils.DateTimeToTimestamp(new DateTime(1900, 1, 1, 0, 0, 0).AddMilliseconds((long)milliseconds), 0) - Utils.TimestampNow();
      // Offsets within 30 s of the stored one are ignored. With 10000 stored, a new 25000 keeps
      // 10000, while a new 45000 replaces it.
      if (Math.Abs(offsetTime - mOffsetTime) > 30000)
      {
        mOffsetTime = offsetTime;
      }
      mWorldTimeValid = true;
      mIsGetingNetTime = false;
      mIsGetNetworkSuccess = true;
    }
    catch(Exception e)
    {
    }
  }

  public long TimestampNow()
  {
    return Utils.TimestampNow() + mOffsetTime;
  }

  /// <summary>
  /// Also true without any valid fetch when NTP checking is off.
  /// </summary>
  public bool IsWorldTimeSafe()
  {
    return !Config.NTP_CHECK_ENBALE || mWorldTimeValid;
  }

  void OnApplicationFocus(bool focus)
  {
    if (!focus)
    {
      if (UserModel.instance == null)
      {
        return;
      }
      // The scheduled check in Start then begins a new fetch.
      mWorldTimeValid = false;//强制获取世界时间
    }
  }

  public void StartRefreshTime()
  {
    //获取上一次时间
    string lastRefreshTime = PlayerPrefsEx.GetString(KEY_LAST_TIME_MANAGER_REFLASH_TIME);
    if (!string.IsNullOrEmpty(lastRefreshTime))
    {
      // Parsed as a long; with no saved value, the last refresh time stays 0.
      mLastReflashTime = long.Parse(lastRefreshTime);
    }
    RefreshTime();
    SchedulerManager.Instance.Scheduler(RefreshTime, 60f, -1);
  }

  public void StopRefreshTime()
  {
    SchedulerManager.Instance.RemoveScheduler(RefreshTime);
  }

  //时间刷新
  void RefreshTime()
  {
    long curTimeStamp = TimestampNow();
    // A positive day gap from the last refresh, in the configured time zone, signals a new day. A
    // first run with no saved value compares against 0.
    if (Utils.GetDaysInterval(curTimeStamp, mLastReflashTime, Config.TIMEZONE_OFFSET_HOUR) > 0)
    {
      //通知到日期发生改变
      Debug.Log("日期更新");
      MessageManager.GetInstance().EmitMessage(Constant.MSG_DATE_REFRESH_NOTIFY, null, null);
    }
    // Saved under the same key text that StartRefreshTime reads, so the next start compares
    // against this run.
    mLastReflashTime = curTimeStamp;
    //保存数据到本地
    PlayerPrefsEx.SetString("KEY_LAST_TIME_MANAGER_REFLASH_TIME", mLastReflashTime.ToString());
  }
}
