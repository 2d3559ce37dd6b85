// The start: does the part of the Silverlight plug-in and of the skin that binds MainViewModel,
// then runs typed commands on the UI thread as the skin's buttons would.
// Usage: example BASE [SECONDS], e.g. http://127.0.0.1:8080 30
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SkinableVideoPlayer;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Made first: its constructor sets Application.Current and starts the UI thread that
            // Dispatcher.Invoke below and the MediaElement's Source setter post their work to.
            Application app = new Application();
            MainViewModel viewModel = new MainViewModel();
            MediaElement media = new MediaElement();
            // The MediaElement decodes nothing, so SECONDS gives the length of every video chosen,
            // 60 when only BASE is given.
            media.NaturalDuration = new Duration(TimeSpan.FromSeconds(args.Length > 1 ? double.Parse(args[1]) : 60));
            // Seek clicks are measured against this width: the tests expect a click at 150 on this
            // 600-wide bar to land at 32 seconds of a 130.8-second video.
            FrameworkElement seekBar = new FrameworkElement { ActualWidth = 600 };
            Grid fullScreenGrid = new Grid { Visibility = Visibility.Collapsed };

            // Reads each changed property back through reflection by its name, so the value
            // printed is the one after the change.
            viewModel.PropertyChanged += (sender, e) =>
            {
                Console.WriteLine("{0}: {1}", e.PropertyName, typeof(MainViewModel).GetProperty(e.PropertyName).GetValue(viewModel));
                // The skin's binding of the MediaElement's Source.
                if (e.PropertyName == "SelectedVideoProperty")
                    media.Source = viewModel.SelectedVideoProperty;
            };
            // Prints the whole list again on each change of the collection.
            viewModel.SilverlightVideoList.CollectionChanged += (sender, e) => PrintList(viewModel);

            // Invoke blocks until the UI thread has run this and rethrows what it threw; the
            // elements are handed over before the base address and the list request, in the same
            // order as the tests' Skin.
            app.Dispatcher.Invoke(() =>
            {
                viewModel.SetMediaElementCommand.Execute(media);
                viewModel.SetSeekControlCommand.Execute(seekBar);
                viewModel.BaseAddressCommand.Execute(args[0]);
                // The list arrives later: the web service's completed event comes back on the UI
                // thread, where the tests expect the first video to be selected and its address to
                // become SelectedVideoProperty.
                viewModel.GetListOfVideosCommand.Execute(null);
            });

            Dictionary<string, ICommand> buttons = new Dictionary<string, ICommand>
            {
                { "video", viewModel.SetVideoCommand },
                { "play", viewModel.PlayVideoCommand },
                { "pause", viewModel.PauseVideoCommand },
                { "stop", viewModel.StopVideoCommand },
                { "rewind", viewModel.RewindVideoCommand },
                { "forward", viewModel.ForwardVideoCommand },
                { "fullscreen", viewModel.SetFullScreenCommand },
                { "exitfullscreen", viewModel.ExitFullScreenCommand },
            };
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                // Splits off the first word only, so "video my clip.wmv" gives the word "video"
                // and the argument "my clip.wmv"; an empty line gives the word "" and is reported
                // as unknown.
                string[] words = line.Trim().Split(' ', 2);
                string word = words[0];
                string argument = words.Length > 1 ? words[1] : null;
                // The loop waits for each command, so output follows the order of the input.
                app.Dispatcher.Invoke(() =>
                {
                    // "esc" sets the host's full-screen flag directly, without the view model; the
                    // tests expect exitfullscreen to be enabled only after the host has left full
                    // screen.
                    if (word == "list")
                        PrintList(viewModel);
                    else if (word == "seek")
                        seekBar.RaiseMouseLeftButtonDown(new Point(double.Parse(argument), 0));
                    else if (word == "esc")
                        app.Host.Content.IsFullScreen = false;
                    else if (buttons.ContainsKey(word))
                    {
                        // Both full-screen commands take the grid that shows the video; every
                        // other command takes the typed argument, or null when none was typed.
                        object parameter = word.EndsWith("fullscreen") ? fullScreenGrid : argument;
                        // CanExecute is asked before each press because the commands never raise
                        // CanExecuteChanged; a disabled command is reported, not run.
                        if (buttons[word].CanExecute(parameter))
                            buttons[word].Execute(parameter);
                        else
                            Console.WriteLine("{0}: not enabled", word);
                    }
                    else
                        Console.WriteLine("{0}: unknown command", word);
                });
            }
        }

        private static void PrintList(MainViewModel viewModel)
        {
            Console.WriteLine("SilverlightVideoList: {0}", string.Join(", ", viewModel.SilverlightVideoList));
        }
    }
}
