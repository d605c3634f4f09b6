using Ixtelin.Synapse3.HueViewModel;

//In Ixtelin.Synapse3.Hue, not in the namespace Ixtelin.Synapse3.HueViewModel, which the name would hide.
namespace Ixtelin.Synapse3.Hue
{
    public class HueViewModel
    {
        /// <summary>
        /// Null until set; the host sets it before adding bulbs.
        /// </summary>
        public HueGroup SelectedGroup { get; set; }

        //False while the control sets the slider itself, so that the value is not sent back to the bulbs.
        public bool IsUICall { get; set; }
    }
}
