// Stand-in for Contract.LedBrightnessRegionLib.LedBrightnessRegion of the Synapse service's client library:
// the brightness of one region (a Hue bulb) of a device.
using Contract.Common;

namespace Contract.LedBrightnessRegionLib
{
    public class LedBrightnessRegion
    {
        public Device Device { get; set; }

        public uint RegionId { get; set; }

        public uint Brightness { get; set; }

        public int State { get; set; }
    }
}
