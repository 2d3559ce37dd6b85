/*
 * Checks MainViewModel's playback, seeking, progress text and full screen through Skin, whose
 * MediaElement moves its position with the real clock. Each test makes a fresh Skin with a video
 * length in seconds and opens a.wmv by name, so no web service is called; buttons are pressed on
 * the UI thread and anything that changes with time is polled with WaitFor.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Xunit;

namespace SkinableVideoPlayer.Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// No request goes here, as the list is never fetched; it only forms the videos' addresses,
        /// a.wmv becoming Site plus /Video/a.wmv.
        /// </summary>
        private const string Site = "http://localhost:8080";

        [Fact]
        public void ChosenVideoOpensAndPlaysByItself()
        {
            Skin skin = new Skin(Site, 130.8);
            MainViewModel viewModel = skin.ViewModel;
            // Choosing no name is refused, and Play is disabled while nothing is chosen.
            Assert.False(skin.Press(viewModel.SetVideoCommand, null));
            Assert.False(skin.Press(viewModel.PlayVideoCommand));

            skin.Open("a.wmv");

            Assert.Equal(new Uri(Site + "/Video/a.wmv"), viewModel.SelectedVideoProperty);
            Assert.Equal(130.8, viewModel.TotalDurationProperty);
            Assert.Equal(MediaElementState.Playing, skin.Media.CurrentState);
            Assert.True(skin.WaitFor(() => viewModel.CurrentPositionProperty > 0));
        }

        [Fact]
        public void PlayPauseAndStop()
        {
            Skin skin = new Skin(Site, 130.8);
            MainViewModel viewModel = skin.ViewModel;
            skin.Open("a.wmv");
            // Play is disabled while playing; Pause is a toggle, its second press resuming.
            Assert.False(skin.Press(viewModel.PlayVideoCommand));

            Assert.True(skin.Press(viewModel.PauseVideoCommand));
            Assert.Equal(MediaElementState.Paused, skin.Media.CurrentState);
            Assert.True(skin.Press(viewModel.PauseVideoCommand));
            Assert.Equal(MediaElementState.Playing, skin.Media.CurrentState);

            // At 20 s the Stop below visibly resets the position; 130.8 s shows as 02:10, the
            // fraction dropped.
            skin.Run(() => skin.Media.Position = TimeSpan.FromSeconds(20));
            Assert.True(skin.Press(viewModel.StopVideoCommand));
            Assert.Equal(MediaElementState.Stopped, skin.Media.CurrentState);
            Assert.Equal(TimeSpan.Zero, skin.Media.Position);
            Assert.Equal("00:00 / 02:10", viewModel.CurrentProgressProperty);
            Assert.False(skin.Press(viewModel.StopVideoCommand));

            Assert.True(skin.Press(viewModel.PlayVideoCommand));
            Assert.Equal(MediaElementState.Playing, skin.Media.CurrentState);
            Assert.True(skin.WaitFor(() => viewModel.CurrentPositionProperty > 0));
        }

        [Fact]
        public void ScanningJumpsByAGrowingStepUntilPaused()
        {
            Skin skin = new Skin(Site, 600);
            MainViewModel viewModel = skin.ViewModel;
            skin.Open("a.wmv");
            skin.Press(viewModel.PauseVideoCommand);
            skin.Run(() => skin.Media.Position = TimeSpan.FromSeconds(300));

            // Two Rewind presses on a paused 600-second video at 300 s; the jumps come later, so
            // the test waits for the position to drop.
            Assert.True(skin.Press(viewModel.RewindVideoCommand));
            Assert.True(skin.Press(viewModel.RewindVideoCommand));
            Assert.True(skin.WaitFor(() => skin.Media.Position.TotalSeconds < 300));
            double rewound = 0;
            // Reading the position and pressing Forward in one UI-thread step keeps any jump from
            // landing between them.
            skin.Run(() =>
            {
                rewound = skin.Media.Position.TotalSeconds;
                Assert.True(Skin.Pressed(viewModel.ForwardVideoCommand));
            });
            // However many jumps ran, the distance rewound is a whole number of 5-second steps.
            Assert.Equal(0, (300 - rewound) % 5);

            Assert.True(skin.WaitFor(() => skin.Media.Position.TotalSeconds > rewound));
            Assert.True(skin.Press(viewModel.PauseVideoCommand));
            TimeSpan paused = skin.Media.Position;
            // Forward moved in whole 4-second steps; 1.5 s after Pause no further jump has run and
            // the state is still Paused.
            Assert.Equal(0, (paused.TotalSeconds - rewound) % 4);
            Thread.Sleep(1500);
            Assert.Equal(MediaElementState.Paused, skin.Media.CurrentState);
            Assert.Equal(paused, skin.Media.Position);
        }

        [Fact]
        public void ClickOnTheSeekBarSeeksToWholeSeconds()
        {
            Skin skin = new Skin(Site, 130.8);
            // A click before any media has opened, while the element's length is not known yet.
            skin.Run(() =>
            {
                // A default Duration has no TimeSpan, as before media opens, and the click must
                // then leave the progress text null; the length is set back in the same step.
                skin.Media.NaturalDuration = new Duration();
                skin.SeekBar.RaiseMouseLeftButtonDown(new Point(150, 0));
                skin.Media.NaturalDuration = new Duration(TimeSpan.FromSeconds(130.8));
            });
            Assert.Null(skin.ViewModel.CurrentProgressProperty);

            skin.Open("a.wmv");
            skin.Press(skin.ViewModel.PauseVideoCommand);

            skin.Run(() => skin.SeekBar.RaiseMouseLeftButtonDown(new Point(150, 0)));

            // 150 of 600 is a quarter; a quarter of 130.8 s is 32.7 s, cut to 32 whole seconds.
            Assert.Equal(TimeSpan.FromSeconds(32), skin.Media.Position);
            Assert.Equal("00:32 / 02:10", skin.ViewModel.CurrentProgressProperty);
        }

        [Fact]
        public void ProgressCountsMinutesPastTheHourAndTheEndStopsTheVideo()
        {
            Skin skin = new Skin(Site, 4530);
            MainViewModel viewModel = skin.ViewModel;
            skin.Open("a.wmv");
            skin.Press(viewModel.PauseVideoCommand);
            skin.Run(() =>
            {
                skin.Media.BufferingProgress = 0.5;
                skin.SeekBar.RaiseMouseLeftButtonDown(new Point(530, 0));
            });
            // 530/600 of 4530 s is 4001.5 s, cut to 4001 s: 66 minutes 41 seconds, with minutes
            // past 60 not turned into hours.
            Assert.Equal("66:41 / 75:30", viewModel.CurrentProgressProperty);
            Assert.False(viewModel.MediaBufferingProperty);
            Assert.Equal("Buffering 50 %", viewModel.MediaBufferingTimeProperty);

            skin.Run(() =>
            {
                skin.Host.IsFullScreen = true;
                // One second before the end, in full screen; the position stops at the length, and
                // the view model must then stop the video, leave full screen and show 00:00.
                skin.Media.Position = TimeSpan.FromSeconds(4529);
            });
            Assert.True(skin.Press(viewModel.PlayVideoCommand));
            Assert.True(skin.WaitFor(() => skin.Media.CurrentState == MediaElementState.Stopped));
            Assert.False(skin.Host.IsFullScreen);
            Assert.Equal("00:00 / 75:30", viewModel.CurrentProgressProperty);
        }

        [Fact]
        public void FullScreenPaintsTheSameVideoUntilTheHostLeavesIt()
        {
            Skin skin = new Skin(Site, 130.8);
            MainViewModel viewModel = skin.ViewModel;
            skin.Open("a.wmv");

            // The grid shows the video by a VideoBrush over the same MediaElement; Exit stays
            // disabled while the host is still full screen.
            Assert.True(skin.Press(viewModel.SetFullScreenCommand, skin.FullScreenGrid));
            Assert.True(skin.Host.IsFullScreen);
            Assert.Equal(Visibility.Visible, skin.FullScreenGrid.Visibility);
            Assert.Same(skin.Media, ((VideoBrush)skin.FullScreenGrid.Background).Source);
            Assert.False(skin.Press(viewModel.ExitFullScreenCommand, skin.FullScreenGrid));

            skin.Run(() => skin.Host.IsFullScreen = false);
            Assert.True(skin.Press(viewModel.ExitFullScreenCommand, skin.FullScreenGrid));
            Assert.Equal(Visibility.Collapsed, skin.FullScreenGrid.Visibility);
        }
    }
}
