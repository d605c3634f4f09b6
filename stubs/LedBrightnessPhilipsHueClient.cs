// Stand-in for Contract.PhilipsHue.LedBrightnessPhilipsHueClient of the Synapse service's client library and the
// Hue bridge behind the service: the bulbs' brightness is kept in memory, one store for every client, as the
// service is one process for all its clients.
using Contract.LedBrightnessRegionLib;
using System.Collections.Generic;

namespace Contract.PhilipsHue
{
    public class LedBrightnessPhilipsHueClient
    {
        private static readonly Dictionary<(uint, uint), uint> _brightnessStore = new Dictionary<(uint, uint), uint>();

        public LedBrightnessRegion GetByDeviceHandleAndRegion(uint handle, uint regionId)
        {
            _brightnessStore.TryGetValue((handle, regionId), out uint brightness);
            return new LedBrightnessRegion() { RegionId = regionId, Brightness = brightness };
        }

        public void SetBrightness(uint handle, List<uint> regionIds, uint brightness)
        {
            foreach (var regionId in regionIds)
            {
                _brightnessStore[(handle, regionId)] = brightness;
            }
        }
    }
}
