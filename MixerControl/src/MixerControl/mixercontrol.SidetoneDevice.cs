/*
 * Mutable sidetone mute state and volume, which Storage's loader fills and its saver writes.
 */
namespace MixerControl
{
    public class SidetoneDevice
    {
        public bool IsMuted = false;
        public float Volume = 0.0f;
    }
}
