/*
 * Holds global static settings read elsewhere: a language code, a network time check switch with
 * its server host list, a timezone offset in hours, the resource list file name, an ad switch with
 * per-platform ad IDs, and outgoing mail settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config
{
    public static string VERSION_LANGUARE = "ZH";
    public static bool NTP_CHECK_ENBALE = true;
    public static List<string> NTP_SERVER_URL_LIST = new List<string>() { "ntp.aliyun.com", "time.windows.com" };
    public static int TIMEZONE_OFFSET_HOUR = 8;
    public static string RESOURCES_LIST_FILE_NAME = "resources_list.txt";
    public static bool AD_ENABLE = true;
    #region AD ID
    public static string OHAYOO_AD_ID_ANDROID = "YOUR_OHAYOO_AD_ID_ANDROID";
    public static string OHAYOO_AD_ID_IOS = "YOUR_OHAYOO_AD_ID_IOS";

    #endregion
    public static string SMTP_SERVER = "smtp.gmail.com";
    public static string DEV_EMAIL = "developer@mail.example";
    public static string DEV_EMAIL_PASSWORD = "YOUR_EMAIL_PASSWORD";
    /// <summary>
    /// Port 587 is the standard SMTP submission port and pairs with SMTP_SERVER.
    /// </summary>
    public static int DEV_EMAIL_PORT = 587;
}
