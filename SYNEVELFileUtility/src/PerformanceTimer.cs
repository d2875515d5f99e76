using System;

/// <summary>
/// Measures very small time periods using high-frequency counter 
/// provided by operating system: time precision ~ 1 microsecond. 
/// </summary>
class PerformanceTimer : IDisposable
{
    // Class fields
    private long m_iStart;
    private long m_iStop;
    /// <summary>
    /// Counter ticks per second; Duration divides by it, so it must be set before Duration is
    /// called.
    /// </summary>
    private long m_iFrequency;

    public unsafe PerformanceTimer()
    {
        long frequency = 0;
        GlobalFunctions.QueryPerformanceFrequency(&frequency);
        m_iFrequency = frequency;
    }

    /// <summary>
    /// Starts measuring from now.
    /// </summary>
    public unsafe void Start()
    {
        long counter = 0;
        GlobalFunctions.QueryPerformanceCounter(&counter);
        m_iStart = counter;
    }

    /// <summary>
    /// The time since Start, in the given units, while the timer keeps running.
    /// </summary>
    public unsafe double SplitTime(TimeFormat a_TimeFormat)
    {
        long counter = 0;
        GlobalFunctions.QueryPerformanceCounter(&counter);
        m_iStop = counter;
        return Duration(a_TimeFormat);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            OnDispose();
        }
    }

    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }


    private void OnDispose()
    {
    }

    #endregion

    /// <summary> 
    /// Gets duration in ms, us or ns units...
    /// </summary> 
    /// <returns> 
    /// Returns time measured in ms, or fractions of us or ns. 
    /// Precision may be +/-1us 
    /// </returns>
    public double Duration(TimeFormat a_TimeFormat)
    {

        double fTimer;
        // Any format other than ms and s, including ns, gives microseconds.
        switch (a_TimeFormat)
        {
            case TimeFormat.ms:
                fTimer = 1000;//"time-resolution: milliseconds"
                break;
            case TimeFormat.s:
                fTimer = 1;//"time-resolution: seconds"
                break;
            default:
                fTimer = 1000000;//"time-resolution: microseconds/units[0-9]" 
                break;
        }
        // Ticks to seconds, then scaled. For example, 3000 ticks at 1000000 per second give 0.003
        // s, which is 3 ms.
        return ((m_iStop - m_iStart) / (double)m_iFrequency * fTimer);
    }

    /// <summary> 
    /// Gets duration in ms...
    /// </summary> 
    /// <returns> 
    /// Returns time measured in ms. 
    /// Precision may be +/-1us 
    /// </returns>
    public double Duration()
    {
        //"time-resolution: milliseconds"
        return Duration(TimeFormat.ms);
    }


}//End Class PerformanceTimer...

public enum TimeFormat
{
    ms = 0, //milliseconds	
    /// <summary>
    /// Despite the name, this selects microseconds.
    /// </summary>
    ns = 1, //microseconds and units 0-9... 
    s = 2, //seconds
}
