using Contract.Common;
using System;

namespace Ixtelin.Synapse3.Common
{
    public static class UtilityFunctions
    {
        public static event Action LanguageChange;

        //The plain device that is sent to the service.
        public static Device ConvertDevice(Device device)
        {
            return new Device() { Handle = device.Handle, Product_ID = device.Product_ID, Name = device.Name };
        }
    }
}
