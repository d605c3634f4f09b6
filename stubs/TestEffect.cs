// Stand-in for Contract.TestEffectLib of the Synapse service's client library: a bulb cannot flash here,
// so the test effect writes one trace line naming the device and the bulb.
using Contract.Common;
using System.Diagnostics;

namespace Contract.TestEffectLib
{
    public class TestEffect
    {
        public Device Device { get; set; }

        public uint RegionId { get; set; }
    }

    public class LightingEffectsClient
    {
        public void TestEffect(TestEffect testEffect)
        {
            Trace.WriteLine("TestEffect: device " + testEffect.Device.Name + ", bulb " + testEffect.RegionId);
        }
    }
}
