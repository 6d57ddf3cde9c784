using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

/// <summary>
/// 网络辅助方法
/// </summary>
internal sealed class NetworkHelper
{
    public NetworkHelper()
    {
    }

    /// <summary>
    /// 生成系统信息(用作请求的用户代理)
    /// </summary>
    public static string BuildSystemReport()
    {
        // Every text fragment, including format patterns and log messages, comes from the lookup
        // table by number, so each argument count must match the placeholders in the looked-up
        // pattern.
        Logger.WriteLog(CacheDecoder.LookupString(1405778088), null);
        string report = string.Format(CacheDecoder.LookupString(1405778098), GlobalState.Instance.Footer, GlobalState.Instance.PrimaryText, GlobalState.Instance.Major, GlobalState.Instance.Minor, GlobalState.Instance.Retries);
        // Licence details are appended only in strict mode; otherwise the report carries only
        // version and product data.
        if (DeviceSettings.GetIsStrict())
        {
            string licenceInfo = string.Format(CacheDecoder.LookupString(1405778157), DeviceSettings.GetYear(), DeviceSettings.GetDepth(), DeviceSettings.GetMode());
            report += licenceInfo;
        }
        // The header is appended only when it has visible characters, so empty or whitespace
        // values leave the report unchanged.
        if (!string.IsNullOrWhiteSpace(GlobalState.Instance.Header))
        {
            string headerInfo = CacheDecoder.LookupString(1405778122) + GlobalState.Instance.Header + CacheDecoder.LookupString(1405778139);
            report += headerInfo;
        }
        // Screen and scaling data are optional; any failure while reading them is swallowed so the
        // report is still returned without them.
        try
        {
            Screen screen = DisplayProvider.GetCurrentScreen();
            if (screen != null)
            {
                Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
                string scale = string.Empty;
                if (graphics != null)
                {
                    float dpiX = graphics.DpiX;
                    // Scaling is the horizontal DPI relative to the 96 DPI baseline, as a
                    // percentage, for example 144 DPI gives 150.
                    scale = string.Format(CacheDecoder.LookupString(1405777964), dpiX / 96f * 100f);
                }
                string screenInfo = string.Format(CacheDecoder.LookupString(1405777959), screen.WorkingArea.Width, screen.WorkingArea.Height, scale);
                report += screenInfo;
            }
        }
        catch
        {
        }
        // The finished report sits inside an outer pattern with the version fields and device
        // values, and this whole string becomes the user agent.
        return string.Format(CacheDecoder.LookupString(1405777925), GlobalState.Instance.Major, GlobalState.Instance.Minor, GlobalState.Instance.Revision, GlobalState.Instance.Timeout, report, DeviceSettings.GetBufferSize(), DeviceSettings.GetPort());
    }

    /// <summary>
    /// 记录请求信息
    /// </summary>
    public static void LogRequest(string baseAddress, string path, string userAgent, IWebProxy proxy)
    {
        Logger.WriteLog(CacheDecoder.LookupString(1405778037) + (proxy == null ? CacheDecoder.LookupString(1405688301) : proxy.ToString()) + CacheDecoder.LookupString(1405703542), null);
        Logger.WriteLog(CacheDecoder.LookupString(1405777991) + userAgent + CacheDecoder.LookupString(1405703542), null);
        Logger.WriteLog(CacheDecoder.LookupString(1405778001) + baseAddress + path + CacheDecoder.LookupString(1405703542), null);
    }

    /// <summary>
    /// 下载文本
    /// </summary>
    public static bool TryDownloadString(string baseAddress, string path, IWebProxy proxy, out string result)
    {
        // Result starts empty so callers get a defined value when the download throws.
        result = string.Empty;
        string userAgent = BuildSystemReport();
        LogRequest(baseAddress, path, userAgent, proxy);
        try
        {
            using (WebClient client = new WebClient())
            {
                client.BaseAddress = baseAddress;
                // Without a proxy the client keeps its default proxy instead of being set to null.
                if (proxy != null)
                {
                    client.Proxy = proxy;
                }
                client.Headers.Add(HttpRequestHeader.UserAgent, userAgent);
                result = client.DownloadString(path);
                // An empty or whitespace body counts as failure, even though it is still returned
                // in result.
                if (string.IsNullOrWhiteSpace(result))
                {
                    Logger.WriteLog(CacheDecoder.LookupString(1405779875), null);
                    return false;
                }
                Logger.WriteLog(CacheDecoder.LookupString(1405779843) + result.Length + CacheDecoder.LookupString(1405779938), null);
                return true;
            }
        }
        catch (Exception ex)
        {
            Logger.WriteLog(CacheDecoder.LookupString(1405779959), ex);
            return false;
        }
    }

    /// <summary>
    /// 异步下载文件并报告进度
    /// </summary>
    public static void DownloadFileWithProgress(RecordBase record, string baseAddress, string path, IWebProxy proxy, string fileName, DownloadProgressChangedEventHandler progressChanged, AsyncCompletedEventHandler completed)
    {
        string userAgent = BuildSystemReport();
        LogRequest(baseAddress, path, userAgent, proxy);
        try
        {
            using (WebClient client = new WebClient())
            {
                client.DownloadProgressChanged += progressChanged;
                client.DownloadFileCompleted += completed;
                client.BaseAddress = baseAddress;
                if (proxy != null)
                {
                    client.Proxy = proxy;
                }
                client.Headers.Add(HttpRequestHeader.UserAgent, userAgent);
                // The download runs in the background, and the record object is passed as user
                // state to the progress and completion handlers.
                client.DownloadFileAsync(new Uri(baseAddress + path), fileName, record);
                // The file may still be incomplete or missing at this point, so the logged length
                // does not necessarily reflect the finished download.
                FileInfo fileInfo = new FileInfo(fileName);
                Logger.WriteLog(CacheDecoder.LookupString(1405779843) + fileInfo.Length + CacheDecoder.LookupString(1405779938), null);
            }
        }
        catch (Exception ex)
        {
            Logger.WriteLog(CacheDecoder.LookupString(1405779959), ex);
        }
    }
}
