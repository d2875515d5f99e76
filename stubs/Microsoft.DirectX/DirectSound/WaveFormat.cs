// Stand-in for Managed DirectX 1.1's DirectSound WaveFormat (Microsoft.DirectX.DirectSound.dll),
// which is not on NuGet. 002 NDxNet names the type in a delegate and uses none of its members.
namespace Microsoft.DirectX.DirectSound
{
    public struct WaveFormat
    {
    }
}
