/*
 * Code-behind for a WPF control that lists the bulbs of the view model's selected group and sets
 * their brightness with a slider through an LedBrightnessPhilipsHueClient. OnLoad picks the
 * plugged device, binds the list and queues SetAndLoadDevice, which makes sure an on bulb is
 * selected and copies the first selected bulb's brightness into the slider. Slider clicks send at
 * once, but a thumb drag sends only when it is released, always to every selected bulb. Selection
 * changes queue a reload, and _ignoreSelectionChanged stops the handler from reacting to selection
 * edits made in code.
 */
using Contract.Common;
using Contract.LedBrightnessRegionLib;
using Contract.PhilipsHue;
using Contract.TestEffectLib;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.HueModel;
using Ixtelin.Synapse3.HueViewModel;
using Ixtelin.Synapse3.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Ixtelin.Synapse3.Hue.BrightnessUsercontrol
{
    public partial class BrightnessControl : UserControl
    {
        public BrightnessControl()
        {
            InitializeComponent();
            _ledClient = new LedBrightnessPhilipsHueClient();
            // LanguageChange is reached through the type, so it is a static event and holds this
            // control; the handler only refreshes the localized select/unselect caption.
            UtilityFunctions.LanguageChange -= UtilityFunctions_LanguageChange;
            UtilityFunctions.LanguageChange += UtilityFunctions_LanguageChange;
        }

        private void UtilityFunctions_LanguageChange()
        {
            SetSelectUnSelectText();
        }

        /// <summary>
        /// Assigned in OnLoad; the slider and selection handlers all send against this device, so
        /// they assume OnLoad found one.
        /// </summary>
        Device objDevice = null;
        /// <summary>
        /// True from DragStarted until DragCompleted; while set, ValueChanged sends nothing, so a
        /// drag gives one send on release instead of one per tick.
        /// </summary>
        bool dragStarted;
        LedBrightnessPhilipsHueClient _ledClient;
        /// <summary>
        /// Record read for the first selected bulb; ValueChanged sends nothing until
        /// SetAndLoadDevice has filled it at least once.
        /// </summary>
        LedBrightnessRegion _ledBrightnessRegion;
        /// <summary>
        /// Raised around selection edits made in code so ConnectedBulbs_SelectionChanged returns
        /// early instead of queuing another reload.
        /// </summary>
        bool _ignoreSelectionChanged;

        public void OnLoad()
        {
            // Only the first plugged device with product ID 769 is used; without one, the list is
            // never bound and nothing loads.
            objDevice = ApplicationSetting._instance.PlugedDevices.FirstOrDefault(x => x.Product_ID == 769);

            if (objDevice == null)
            {
                RzLogger.WriteLine("ObLoad hue: Device is null");
                return;
            }

            if ((DataContext as HueViewModel).SelectedGroup != null)
            {
                ConnectedBulbs.ItemsSource = (DataContext as HueViewModel).SelectedGroup.LightBulbs;
            }

            // With no bulbs in the group, neither the slider nor the caption is touched.
            if (ConnectedBulbs.Items.Count > 0)
            {
                // Dispatcher.Invoke from a pool thread queues the load on the UI thread, which is
                // busy with OnLoad, so the caption update below runs before SetAndLoadDevice.
                Task.Run(() =>
                {
                    Dispatcher.Invoke(() =>
                    {
                        SetAndLoadDevice(objDevice);
                    });
                });
                SetSelectUnSelectText();
            }
        }

        /// <summary>
        /// Example: selection is bulb A (off) and the list is [A off, B on, C on]; the selection
        /// moves to B and the slider shows B's brightness. If every bulb is off, the selection
        /// stays null and the method logs and returns.
        /// </summary>
        public void SetAndLoadDevice(Device objDevice)
        {
            try
            {
                // Set while the selection is reassigned so those changes don't re-enter
                // SelectionChanged and queue yet another load.
                _ignoreSelectionChanged = true;
                if (ConnectedBulbs.SelectedItem is LightBulb && !(ConnectedBulbs.SelectedItem as LightBulb).IsON)
                {
                    ConnectedBulbs.SelectedItem = null;
                    foreach (var d in ConnectedBulbs.Items)
                    {
                        if ((d as LightBulb).IsON)
                        {
                            ConnectedBulbs.SelectedItem = d;
                            break;
                        }
                    }
                }
                _ignoreSelectionChanged = false;

                if (ConnectedBulbs.SelectedItem == null)
                {
                    RzLogger.WriteLine("Bulb is not selected");
                    return;
                }

                if (objDevice == null)
                {
                    RzLogger.WriteLine("OnLoad hue: Device is null");
                    return;
                }
                // Only SelectedItems[0] is read, so with several bulbs selected the slider shows
                // the first one's brightness.
                _ledBrightnessRegion = _ledClient.GetByDeviceHandleAndRegion(objDevice.Handle, Convert.ToUInt32((ConnectedBulbs.SelectedItems[0] as LightBulb).ID));
                if (DataContext == null)
                {
                    RzLogger.WriteLine("OnLoad hue: Datacontext is null");
                    return;
                }
                (DataContext as HueViewModel).IsUICall = false;
                // IsUICall is false on the line above and true again after, so the ValueChanged
                // raised here is not sent back to the bulbs.
                BrightnessSlider.Value = Convert.ToInt32(_ledBrightnessRegion.Brightness);
                (DataContext as HueViewModel).IsUICall = true;
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the device name and not rethrown, leaving the slider
                // at its previous value.
                RzLogger.WriteLogs("Device Name: " + objDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

        private void Slider_DragStarted(object sender, DragStartedEventArgs e)
        {
            dragStarted = true;
        }

        /// <summary>
        /// Sends only user changes made outside a drag, such as a track click, and only after a
        /// region has been loaded. Example: 57.6 becomes 58 through Convert.ToUInt32, which rounds
        /// to even, so 56.5 gives 56.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!dragStarted && (DataContext as HueViewModel).IsUICall && _ledBrightnessRegion != null)
            {
                try
                {
                    if (ConnectedBulbs.SelectedItems.Count > 0)
                    {
                        var selectedBulbIds = ConnectedBulbs.SelectedItems.Cast<LightBulb>().Select(x => Convert.ToUInt32(x.ID));

                        // RegionId and State are filled in, but only Device.Handle and Brightness
                        // reach SetBrightness; the ID list holds every selected bulb.
                        var objLedBR = new LedBrightnessRegion() { RegionId = Convert.ToUInt32((ConnectedBulbs.SelectedItems[0] as LightBulb).ID) };
                        objLedBR.Device = UtilityFunctions.ConvertDevice(objDevice);
                        objLedBR.Brightness = Convert.ToUInt32(((Slider)sender).Value);
                        objLedBR.State = 1;
                        
                        _ledClient.SetBrightness(objLedBR.Device.Handle, selectedBulbIds.ToList(), objLedBR.Brightness);
                    }
                }
                catch (Exception ex)
                {
                    RzLogger.WriteLogs("Device Name: " + objDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
                }

            }
        }

        /// <summary>
        /// Sends the released value once, by the same path as ValueChanged, but without checking
        /// IsUICall or whether a region was loaded.
        /// </summary>
        private void Slider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            try
            {
                if (ConnectedBulbs.SelectedItems.Count > 0)
                {

                    var selectedBulbIds = ConnectedBulbs.SelectedItems.Cast<LightBulb>().Select(x => Convert.ToUInt32(x.ID));

                    var objLedBR = new LedBrightnessRegion() { RegionId = Convert.ToUInt32((ConnectedBulbs.SelectedItems[0] as LightBulb).ID) };
                    objLedBR.Device = UtilityFunctions.ConvertDevice(objDevice);
                    objLedBR.Brightness = Convert.ToUInt32(((Slider)sender).Value);
                    objLedBR.State = 1;
                    
                    _ledClient.SetBrightness(objLedBR.Device.Handle, selectedBulbIds.ToList(), objLedBR.Brightness);
                }
                // Cleared only after the send so ValueChanged keeps ignoring the thumb until the
                // release is handled.
                dragStarted = false;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLogs("Device Name: " + objDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

        private void Slider_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
        /// <summary>
        /// The tooltip opens to the right of the help button on hover and on mouse up, and closes
        /// when the pointer leaves.
        /// </summary>
        private void helpBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            HelpBtnTooltip.IsOpen = true;
            HelpBtnTooltip.PlacementTarget = helpBtn;
            HelpBtnTooltip.Placement = PlacementMode.Right;
        }

        private void helpBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            HelpBtnTooltip.IsOpen = false;
        }

        private void helpBtn_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            HelpBtnTooltip.IsOpen = true;
            HelpBtnTooltip.PlacementTarget = helpBtn;
            HelpBtnTooltip.Placement = PlacementMode.Right;
        }

        private void GridTile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Leaving the event unhandled lets it keep routing to parents.
            e.Handled = false;
        }

        /// <summary>
        /// Other buttons are swallowed so they don't change the selection; a press on a bulb's
        /// button runs its test effect on ApplicationSetting's current device, not on objDevice.
        /// </summary>
        private void ListItemLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
            {
                e.Handled = true;
                return;
            }

            if (e.Source is Button)
            {

                var selectedBulb = (sender as Button)?.DataContext;
                if (selectedBulb == null)
                {
                    RzLogger.WriteLine("TestEffect: Selected Bulb is null");
                    return;
                }

               

                var objTestEffect = new TestEffect() { Device = UtilityFunctions.ConvertDevice(ApplicationSetting._instance.CurrentDevice), RegionId = Convert.ToUInt32((selectedBulb as LightBulb).ID) };

                var lightingEffectsClient = new LightingEffectsClient();

                lightingEffectsClient.TestEffect(objTestEffect);
                // Marked handled so a press on the test button doesn't also select the list item.
                e.Handled = true;
                return;
            }
            else
            {
                // With Ctrl held the event keeps going, so the ListBox's own multi-select toggles
                // the item.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    e.Handled = false;
                }
                else
                {//Clear all selections in the UI but dont fire the change event to set the UI bulb
                    // A plain click deselects every item while SelectionChanged is muted, then
                    // selects the clicked item with the handler active, so only that last change
                    // queues a reload.
                    _ignoreSelectionChanged = true;
                    foreach (var bulb in ConnectedBulbs.Items)
                    {
                        // Items whose containers have not been generated come back null and are
                        // skipped.
                        var item = GetListBoxItemFromBulb(bulb as LightBulb);
                        if (item != null)
                        {
                            item.IsSelected = false;
                        }
                    }
                    ListBoxItem clickedItem = sender as ListBoxItem;
                    if (clickedItem == null)
                    {
                        RzLogger.WriteLine("ListItemLeftButtonDown listnoxitem is null");
                        return;
                    }
                    _ignoreSelectionChanged = false;

                    clickedItem.IsSelected = true;
                }
            }
        }

        private void testButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var selectedBulb = (sender as Button)?.DataContext;
            if (selectedBulb == null)
            {
                RzLogger.WriteLine("TestEffect: Selected Bulb is null");
                return;
            }

            // Same test effect as the button path in ListItemLeftButtonDown.
            var objTestEffect = new TestEffect() { Device = UtilityFunctions.ConvertDevice(ApplicationSetting._instance.CurrentDevice), RegionId = Convert.ToUInt32((selectedBulb as LightBulb).ID) };
           
            var lightingEffectsClient = new LightingEffectsClient();

            lightingEffectsClient.TestEffect(objTestEffect);
        }

        private void ConnectedBulbs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_ignoreSelectionChanged)
            {
                e.Handled = true;
                return;
            }

            object oldItem = null;
            // Only the first removed item is kept; it is the one restored if the selection would
            // become empty.
            if (e.RemovedItems.Count > 0)
            {
                oldItem = e.RemovedItems[0];
            }
            // At least one bulb stays selected. Example: with only B selected, a Ctrl-click on B
            // removes it, the selection is empty, and B is selected again.
            if (ConnectedBulbs.SelectedItems == null || ConnectedBulbs.SelectedItems.Count == 0)
            {
                //There are no selected items. Don't allow.
                var selectedItem = GetListBoxItemFromBulb(oldItem as LightBulb);
                if (selectedItem != null)
                {
                    _ignoreSelectionChanged = true;
                    selectedItem.IsSelected = true;
                    _ignoreSelectionChanged = false;
                }
                ConnectedBulbs.SelectedItems.Add(oldItem);
            }

            // Queued like in OnLoad, so the caption below is updated before the slider reloads.
            Task.Run(() =>
            {
                Dispatcher.Invoke(() =>
                {
                    SetAndLoadDevice(objDevice);
                });
            });

            SetSelectUnSelectText();
            e.Handled = true;
        }

        private void ConnectedBulbs_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer)sender;
            // The wheel scrolls the list sideways: one notch up, Delta 120, moves the offset 120
            // to the right.
            scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + e.Delta);
            e.Handled = true;
        }

        //Convert the lightbulb into the listboxitem so that way we can select use it directly.
        private ListBoxItem GetListBoxItemFromBulb(LightBulb bulb)
        {
            if (bulb != null)
            {
                // Matches by ID and uses First, so a bulb whose ID is not in the list throws; the
                // container is null if it was never generated.
                var itemFound = ConnectedBulbs.Items.Cast<LightBulb>().First(x => x.ID.Equals(bulb.ID));
                return (ListBoxItem)ConnectedBulbs.ItemContainerGenerator.ContainerFromItem(itemFound);
            }

            return null;
        }

        private void btnSelectUnselectAll_Click(object sender, RoutedEventArgs e)
        {
            // The current caption decides the action, compared case-insensitively with the
            // SelectAll resource.
            if (btnSelectUnselectAll.Content.ToString().ToLower() == (Application.Current.TryFindResource("SelectAll")?.ToString()?.ToLower()))
            {
                // Select all selects only bulbs that are on; bulbs that are off are never selected
                // here.
                foreach (LightBulb item in ConnectedBulbs.Items)
                {
                    if (item.IsON)
                    {
                        var listBoxItem = GetListBoxItemFromBulb(item);
                        listBoxItem.IsSelected = true;
                    }
                }
            }
            else
            {
                // Unselect leaves the first on bulb as it was and deselects every later one.
                // Example: A, B, C on and selected leaves only A; if A was not selected,
                // SelectionChanged puts back the last bulb removed.
                int iter = 0;
                foreach (LightBulb item in ConnectedBulbs.Items)
                {
                    if (item.IsON)
                    {
                        var listboxItem = GetListBoxItemFromBulb(item);
                        if (iter > 0)
                        {
                            if (listboxItem.IsSelected)
                            {
                                listboxItem.IsSelected = false;
                            }
                        }
                        iter++;
                    }
                }
            }
            SetSelectUnSelectText();
        }
        private void SetSelectUnSelectText()
        {
            // More than one selected shows UnselectAll; one or none shows SelectAll.
            btnSelectUnselectAll.Content = ConnectedBulbs.SelectedItems != null && ConnectedBulbs.SelectedItems.Count > 1 ? Application.Current.TryFindResource("UnselectAll")?.ToString() : Application.Current.TryFindResource("SelectAll")?.ToString();
        }
    }
}
