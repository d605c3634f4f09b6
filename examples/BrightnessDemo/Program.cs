/*
 * Starts a WPF application whose window shows the brightness control, bound to a view model with
 * three bulbs. Brightness for bulbs 1 and 3 is stored through the client before the window opens,
 * keyed by the device handle.
 */
using Contract.Common;
using Contract.PhilipsHue;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Hue;
using Ixtelin.Synapse3.Hue.BrightnessUsercontrol;
using Ixtelin.Synapse3.HueModel;
using Ixtelin.Synapse3.HueViewModel;
using System;
using System.Collections.Generic;
using System.Windows;

namespace BrightnessDemo
{
    //Does the host app's part: the language, the plugged Hue device, the view model, and OnLoad once shown.
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            // Needs Application.Current, so it must come after the Application is created above.
            UtilityFunctions.ChangeLanguage("en-US");

            var hueDevice = new Device() { Handle = 1, Product_ID = 769, Name = "Philips Hue" };
            ApplicationSetting._instance.PlugedDevices.Add(hueDevice);
            ApplicationSetting._instance.CurrentDevice = hueDevice;

            var hueClient = new LedBrightnessPhilipsHueClient();
            // Bulb 2 gets no value, so a later read for it finds no entry and yields brightness 0.
            hueClient.SetBrightness(hueDevice.Handle, new List<uint>() { 1 }, 40);
            hueClient.SetBrightness(hueDevice.Handle, new List<uint>() { 3 }, 80);

            var viewModel = new HueViewModel() { SelectedGroup = new HueGroup() };
            viewModel.SelectedGroup.LightBulbs.Add(new LightBulb() { ID = "1", IsON = true });
            viewModel.SelectedGroup.LightBulbs.Add(new LightBulb() { ID = "2", IsON = false });
            viewModel.SelectedGroup.LightBulbs.Add(new LightBulb() { ID = "3", IsON = true });

            var brightnessControl = new BrightnessControl() { DataContext = viewModel };
            var window = new Window() { Title = "Philips Hue brightness", Width = 480, Height = 240, Content = brightnessControl };
            // OnLoad runs only once the window is shown, when the control already has its
            // DataContext.
            window.Loaded += (sender, e) => brightnessControl.OnLoad();
            app.Run(window);
        }
    }
}
