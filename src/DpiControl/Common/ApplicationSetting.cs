/*
 * One shared instance holds the plugged devices and the current device, which the host sets before
 * use.
 */
using Contract.Common;
using System.Collections.Generic;

namespace Ixtelin.Synapse3.Common
{
    public class ApplicationSetting
    {
        public static ApplicationSetting _instance = new ApplicationSetting();

        public List<Device> PlugedDevices { get; } = new List<Device>();

        public Device CurrentDevice { get; set; }
    }
}
