using D3DView;

/// <summary>
/// Opens the test sounds and inputs of the audio settings and the phone. A phone system device is
/// a stereo device whose left channel is the base and whose right channel is the handset; a plain
/// output plays on both channels. Streams opened later move their audio in blocks of the data
/// interval.
/// </summary>
public class CTesterInterface
{
    public enum PhoneSystemChannel
    {
        channelBase,
        channelHandset,
    }

    private int dataInterval = 20;

    public void SetDataInterval(int milliseconds)
    {
        this.dataInterval = milliseconds;
    }

    public ExternalOutputControl OpenOutput(string device, WaveformStreamReceiver receiver)
    {
        return new ExternalOutputControl(device, -1, receiver, this.dataInterval);
    }

    public ExternalOutputControl OpenPhoneOutput(string device, PhoneSystemChannel channel, WaveformStreamReceiver receiver)
    {
        return new ExternalOutputControl(device, (int)channel, receiver, this.dataInterval);
    }

    public ExternalInputControl OpenPhoneInput(string device, PhoneSystemChannel channel, WaveformStreamReceiver receiver)
    {
        return new ExternalInputControl(device, (int)channel, receiver, this.dataInterval);
    }

    public void CloseInput(ExternalInputControl input)
    {
        input.Dispose();
    }

    public void CloseOutput(ExternalOutputControl output)
    {
        output.Dispose();
    }
}
