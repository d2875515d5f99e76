/*
 * Measures elapsed time in Imports.QueryPerformanceCounter ticks, converted by the frequency read
 * once in the constructor. Instances can be timed with Start, Stop and Duration. The static pairs
 * EventStart/EventEnd, StartSend/SendEnded and StartProcessPacket/StopProcessPacket do the same
 * for logging: they create a timer only while the shared PerformanceLog flag is on, and they write
 * the millisecond result under "STM". Each end method accepts the null that its start method
 * returns when logging is off.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace STM
{

internal class PerformanceTimer : IDisposable
{
  public PerformanceTimer()
  {
      long tmp;
      m_iFrequency = 0;
      tmp = 0;
      Imports.QueryPerformanceFrequency(ref tmp);
      m_iFrequency = tmp;
      m_iStart = 0;
      m_iStop = 0;
  }

  public void Start()
  {
      long tmp;
      tmp = 0;
      Imports.QueryPerformanceCounter(ref tmp);
      m_iStart = tmp;
  }

  public void Stop()
  {
      long tmp = 0;
      Imports.QueryPerformanceCounter(ref tmp);
      m_iStop = tmp;
  }

  /// <summary>
  /// Converts the tick difference with a multiplier of 1 for seconds, 1000 for ms, and 1e6 for any
  /// other format. Example: start 1000, stop 4000 and frequency 1000000 give 3000 / 1000000 = 0.003
  /// s, or 3 ms. A frequency of 0 makes the double division return infinity or NaN instead of
  /// throwing.
  /// </summary>
  public double Duration(TimeFormat a_TimeFormat)
  {
      double multi;
      switch (a_TimeFormat)
      {
        case TimeFormat.s:
            {
                multi = 1.0;
                break;
            }
        case TimeFormat.ms:
            {
                multi = 1000.0;
                break;
            }
        default:
            {
            multi = 1e6;
            break;
            }
      }
      return (double)(m_iStop - m_iStart) / (double)m_iFrequency * multi;
  }

  /// <summary>
  /// Returns milliseconds by default.
  /// </summary>
  public double Duration()
  {
      return Duration(TimeFormat.ms);
  }

  public static PerformanceTimer EventStart()
  {
      long tmp;
      PerformanceTimer ret;
      // Returns null rather than a timer when logging is off, so callers should hand the result
      // straight to EventEnd instead of using it.
      if (!m_blPerformanceLog)
      {
          return null;
        }
        
        ret = new PerformanceTimer();
      tmp = 0;
      Imports.QueryPerformanceCounter(ref tmp);
      ret.m_iStart = tmp;
      return ret;
  }

  public static void EventEnd(object a_oClass, PerformanceTimer a_pTimer)
  {
      long tmp;
      string[] pNameSpace;
      // a_oClass is only checked for null and does not appear in the message. If logging is
      // switched off between start and end, the entry is also skipped.
      if (!m_blPerformanceLog || a_oClass == null || a_pTimer == null)
      {
          return;
      }
      tmp = 0;
      Imports.QueryPerformanceCounter(ref tmp);
      a_pTimer.m_iStop = tmp;
      pNameSpace = new string[] {"Event handled in " + a_pTimer.Duration(TimeFormat.ms) + " m"
            };
      Logger.LoggerClient.Log.LogInformation("STM", pNameSpace);
  }

  public static PerformanceTimer StartSend()
  {
      long tmp;
      PerformanceTimer ret;
      if (!m_blPerformanceLog)
      {
          return null;
        }
        
        ret = new PerformanceTimer();
      tmp = 0;
      Imports.QueryPerformanceCounter(ref tmp);
      ret.m_iStart = tmp;
      return ret;
  }

  public static void SendEnded(object a_oClass, PerformanceTimer a_pTimer)
  {
      long tmp;
      string[] pNameSpace;
      if (!m_blPerformanceLog || a_pTimer == null || a_oClass == null)
      {
          return;
      }
      tmp = 0;
      Imports.QueryPerformanceCounter(ref tmp);
      a_pTimer.m_iStop = tmp;
      pNameSpace = new string[] {"Packet constructed and sent in " + a_pTimer.Duration(TimeFormat.ms) + " m"
            };
      Logger.LoggerClient.Log.LogInformation("STM", pNameSpace);
  }

  public static PerformanceTimer StartProcessPacket()
  {
      PerformanceTimer pTimer;
      long tmp;
      if (!m_blPerformanceLog)
      {
          return null;
      }
      pTimer = new PerformanceTimer();
      tmp = 0;
      Imports.QueryPerformanceCounter(ref tmp);
      pTimer.m_iStart = tmp;
      return pTimer;
  }

  public static void StopProcessPacket(object a_oClass, PerformanceTimer a_pTimer, Packet a_pPacket)
  {
      long tmp;
      string[] pNameSpace;
      if (!m_blPerformanceLog || a_pTimer == null || a_oClass == null)
      {
          return;
      }
      tmp = 0;
      Imports.QueryPerformanceCounter(ref tmp);
      a_pTimer.m_iStop = tmp;
      pNameSpace = new string[] {"Packet processed in " + a_pTimer.Duration(TimeFormat.ms).ToString() + " m"
            };
      Logger.LoggerClient.Log.LogInformation("STM", pNameSpace);
  }

  /// <summary>
  /// The flag is static, so one switch governs every timing helper in the process.
  /// </summary>
  public static bool PerformanceLog
  {
      get {
        return m_blPerformanceLog;
      }
      set {
        m_blPerformanceLog = value;
      }
  }

  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
      if (disposing)
      {
          ReleaseResources();
      }
  }

  public void Dispose()
  {
      Dispose(true);
      GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Left empty because the timer holds only numbers, so disposing releases nothing.
  /// </summary>
  [MethodImpl((MethodImplOptions)0)]
  private void ReleaseResources()
  {
  }

  private long m_iStart;

  private long m_iStop;

  private long m_iFrequency;

  private static bool m_blPerformanceLog = false;
}

}
