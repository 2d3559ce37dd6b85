using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace SkinableVideoPlayer.Tests
{
    /// <summary>
    /// What the plug-in and a skin bound to a MainViewModel do in the tests: the elements handed
    /// over, the MediaElement's Source bound to SelectedVideoProperty, buttons pressed on the UI
    /// thread.
    /// </summary>
    public class Skin
    {
        private static readonly Application App = new Application();

        public readonly MainViewModel ViewModel = new MainViewModel();
        public readonly MediaElement Media = new MediaElement();
        public readonly FrameworkElement SeekBar = new FrameworkElement { ActualWidth = 600 };
        public readonly Grid FullScreenGrid = new Grid { Visibility = Visibility.Collapsed };

        public Skin(string baseAddress, double seconds)
        {
            Media.NaturalDuration = new Duration(TimeSpan.FromSeconds(seconds));
            ViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "SelectedVideoProperty")
                    Media.Source = ViewModel.SelectedVideoProperty;
            };
            Run(() =>
            {
                ViewModel.SetMediaElementCommand.Execute(Media);
                ViewModel.SetSeekControlCommand.Execute(SeekBar);
                ViewModel.BaseAddressCommand.Execute(baseAddress);
            });
        }

        public Content Host
        {
            get { return App.Host.Content; }
        }

        public void Run(Action action)
        {
            App.Dispatcher.Invoke(action);
        }

        /// <summary>A button press, on the UI thread: Execute only where CanExecute says yes.</summary>
        public static bool Pressed(ICommand command, object parameter = null)
        {
            bool enabled = command.CanExecute(parameter);
            if (enabled)
                command.Execute(parameter);
            return enabled;
        }

        public bool Press(ICommand command, object parameter = null)
        {
            bool enabled = false;
            Run(() => enabled = Pressed(command, parameter));
            return enabled;
        }

        /// <summary>Chooses a video and lets the MediaElement open it.</summary>
        public void Open(string name)
        {
            Press(ViewModel.SetVideoCommand, name);
            Run(() => { });
        }

        /// <summary>Waits up to ten seconds of real ticks for the condition, read on the UI thread.</summary>
        public bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100; i++)
            {
                bool met = false;
                Run(() => met = condition());
                if (met)
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }
    }
}
