namespace Ixtelin.Synapse3.HueModel
{
    /// <summary>
    /// ID is a string here, while the client takes uint region ids.
    /// </summary>
    public class LightBulb
    {
        //The bulb's id on the Hue bridge.
        public string ID { get; set; }

        public bool IsON { get; set; }
    }
}
