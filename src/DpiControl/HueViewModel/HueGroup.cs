/*
 * Keeps bulbs in an ObservableCollection, so bound controls see bulbs as they are added or
 * removed.
 */
using Ixtelin.Synapse3.HueModel;
using System.Collections.ObjectModel;

namespace Ixtelin.Synapse3.HueViewModel
{
    public class HueGroup
    {
        public ObservableCollection<LightBulb> LightBulbs { get; } = new ObservableCollection<LightBulb>();
    }
}
