// Stand-in for Contract.Common.Device of the Synapse service's client library: a device the service knows.
namespace Contract.Common
{
    public class Device
    {
        public uint Handle { get; set; }

        public int Product_ID { get; set; }

        public string Name { get; set; }
    }
}
