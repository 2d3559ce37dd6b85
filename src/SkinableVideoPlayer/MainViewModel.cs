/*
 * Implements a video player view model: the view hands it a media element, a seek bar and a base
 * address through commands, and it exposes bound properties for the chosen video, the progress
 * text, the position and the buffering state. LoadListOfVideos asks the web service for file names
 * and selects the first, and SetVideo turns a name into the video address. When the media opens, a
 * one-second timer is created and playback starts; each tick refreshes the progress and, while
 * rewinding or forwarding, moves the position by a growing step. The _Rewinding, _Forwarding and
 * _IncrementalValue fields are shared by every playback command, and most commands reset them to
 * end any scrub.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows.Interop;
using SkinableVideoPlayerViewModel.wsSkinableVideoPlayer;

namespace SkinableVideoPlayer
{
    public class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until SetMediaElementCommand runs; the play, pause and stop commands and the
        /// timer tick use it without a null check.
        /// </summary>
        private MediaElement MyMediaElement;
        private FrameworkElement SeekControl;
        /// <summary>
        /// Created only in MyMediaElement_MediaOpened, so PlayVideo, RewindVideo and ForwardVideo
        /// need a video to have opened first; SetVideo is the one caller here that checks it for
        /// null.
        /// </summary>
        private DispatcherTimer progressTimer;
        /// <summary>
        /// At most one of _Rewinding and _Forwarding is set by RewindVideo and ForwardVideo; while
        /// either is set, the element stays paused and each timer tick moves the position instead.
        /// </summary>
        private bool _Rewinding = false;
        private bool _Forwarding = false;
        /// <summary>
        /// The number of seconds each tick jumps during a scrub; the resets put it back to 3, and
        /// each press of rewind or forward adds one before it is used.
        /// </summary>
        private double _IncrementalValue = 3;

        public MainViewModel()
        {
            BaseAddressCommand = new DelegateCommand(SetBaseAddress, CanSetBaseAddress);
            GetListOfVideosCommand = new DelegateCommand(GetListOfVideos, CanGetListOfVideos);
            SetMediaElementCommand = new DelegateCommand(SetMediaElement, CanSetMediaElement);
            PlayVideoCommand = new DelegateCommand(PlayVideo, CanPlayVideo);
            StopVideoCommand = new DelegateCommand(StopVideo, CanStopVideo);
            PauseVideoCommand = new DelegateCommand(PauseVideo, CanPauseVideo);
            SetSeekControlCommand = new DelegateCommand(SetSeekControl, CanSetSeekControl);
            SetVideoCommand = new DelegateCommand(SetVideo, CanSetVideo);
            SetFullScreenCommand = new DelegateCommand(SetFullScreen, CanSetFullScreen);
            ExitFullScreenCommand = new DelegateCommand(ExitFullScreen, CanExitFullScreen);
            RewindVideoCommand = new DelegateCommand(RewindVideo, CanRewindVideo);
            ForwardVideoCommand = new DelegateCommand(ForwardVideo, CanForwardVideo);
        }

        /// <summary>
        /// -1 until LoadListOfVideos receives a non-empty list and sets it to 0.
        /// </summary>
        private int _SelectedVideoInListProperty = -1;
        private Uri _SelectedVideoProperty;
        private string _CurrentProgressProperty;
        private double _TotalDurationProperty;
        private double _CurrentPositionProperty;
 
        private bool _MediaBufferingProperty;
        private string _MediaBufferingTimeProperty;
        private string _BaseAddressProperty;

        private ObservableCollection<string> _SilverlightVideoList = new ObservableCollection<string>();

        #region "Commands"

        public ICommand BaseAddressCommand { get; set; }

        public void SetBaseAddress(object param)
        {
            BaseAddressProperty = (string)param;
        }

        private bool CanSetBaseAddress(object param)
        {
            return true;
        }


        public ICommand GetListOfVideosCommand { get; set; }

        public void GetListOfVideos(object param)
        {
            LoadListOfVideos();
        }

        private bool CanGetListOfVideos(object param)
        {
            return true;
        }


        public ICommand SetMediaElementCommand { get; set; }

        public void SetMediaElement(object param)
        {
            MyMediaElement = (MediaElement)param;
            // MediaOpened is what creates the timer and starts playback, so nothing plays until
            // this handler is attached.
            MyMediaElement.MediaOpened += new RoutedEventHandler(MyMediaElement_MediaOpened);
        }

        private bool CanSetMediaElement(object param)
        {
            return true;
        }

        public ICommand SetSeekControlCommand { get; set; }

        public void SetSeekControl(object param)
        {
            SeekControl = (FrameworkElement)param;
            SeekControl.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(SeekControl_MouseLeftButtonDown);
        }

        private bool CanSetSeekControl(object param)
        {
            return true;
        }

        private void SeekControl_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The click is mapped to a fraction of the control's width; for example, a click at x
            // = 150 on a 600-wide bar gives 0.25.
            Point p = e.GetPosition(SeekControl);
            double x = p.X;
            double percent = x / SeekControl.ActualWidth;
            Seek(percent);
        }

        /// <summary>
        /// Jumps to a fraction of the whole length and ends any scrub. With 0.25 of a 200-second
        /// video, secondsIn is 50; the cast drops any fractional second.
        /// </summary>
        private void Seek(double percentComplete)
        {
            _Rewinding = false;
            _Forwarding = false;
            _IncrementalValue = 3;
            // Before any media has opened there is no element or no length to seek in.
            if (MyMediaElement == null || !MyMediaElement.NaturalDuration.HasTimeSpan)
                return;
            var seconds = MyMediaElement.NaturalDuration.TimeSpan.TotalSeconds;
            int secondsIn = (int)(seconds * percentComplete);
            MyMediaElement.Position = new TimeSpan(0, 0, secondsIn);
            this.SetCurrentPosition();
        }

        public ICommand PlayVideoCommand { get; set; }

        public void PlayVideo(object param)
        {
            _Rewinding = false;
            _Forwarding = false;
            _IncrementalValue = 3;
            MyMediaElement.Play();
            // The timer is what refreshes the progress text every second while the video plays.
            progressTimer.Start();
        }

        private bool CanPlayVideo(object param)
        {
            bool canExecute = false;

            // Play is offered only once an element with a source exists and the video is not
            // already playing.
            if (MediaElementSet())
                if (MyMediaElement.CurrentState != MediaElementState.Playing)
                    canExecute = true;

            return canExecute;
        }

        public ICommand StopVideoCommand { get; set; }

        public void StopVideo(object param)
        {
            _Rewinding = false;
            _Forwarding = false;
            _IncrementalValue = 3;
            MyMediaElement.Stop();
            progressTimer.Stop();

            this.SetCurrentPosition();
        }

        private bool CanStopVideo(object param)
        {
            bool canExecute = false;

            if (MediaElementSet())
                if (MyMediaElement.CurrentState == MediaElementState.Playing || _Rewinding == true || _Forwarding == true)
                    canExecute = true;

            return canExecute;
        }

        public ICommand PauseVideoCommand { get; set; }

        /// <summary>
        /// Works as a toggle. While playing it pauses, or stops when the media cannot pause, and
        /// halts the timer. Otherwise, during a scrub it only ends the scrub and leaves the element
        /// paused, and when not scrubbing it resumes play and restarts the timer.
        /// </summary>
        public void PauseVideo(object param)
        {
            if (MyMediaElement.CurrentState == MediaElementState.Playing)
            {
                if (MyMediaElement.CanPause)
                    MyMediaElement.Pause();
                else
                    MyMediaElement.Stop();

                if (progressTimer.IsEnabled)
                    progressTimer.Stop();
            }
            else
            {
                if (_Rewinding == true || _Forwarding == true)
                {
                    _Rewinding = false;
                    _Forwarding = false;
                    _IncrementalValue = 3;
                }
                else
                {
                    MyMediaElement.Play();
                    progressTimer.Start();
                }
            }
        }

        private bool CanPauseVideo(object param)
        {
            bool canExecute = false;

            if (MediaElementSet())
                if (MyMediaElement.CurrentState == MediaElementState.Paused || MyMediaElement.CurrentState == MediaElementState.Playing)
                    canExecute = true;

            return canExecute;
        }

        public ICommand SetVideoCommand { get; set; }

        public void SetVideo(object param)
        {
            _Rewinding = false;
            _Forwarding = false;
            _IncrementalValue = 3;
            // For base "B" and name "a.wmv" this gives "B/Video/a.wmv"; RelativeOrAbsolute accepts
            // either kind of base.
            string newVideo = string.Format("{0}/Video/{1}", BaseAddressProperty, (string)param);
            SelectedVideoProperty = new Uri(newVideo, UriKind.RelativeOrAbsolute);
            // Stops updates for the old video; once the new one opens, MyMediaElement_MediaOpened
            // restarts playback and the timer.
            if (progressTimer != null)
                if (progressTimer.IsEnabled)
                    progressTimer.Stop();
        }

        private bool CanSetVideo(object param)
        {
            return param != null;
        }

        public ICommand SetFullScreenCommand { get; set; }

        public void SetFullScreen(object param)
        {
            if (MyMediaElement != null)
            {
                _Rewinding = false;
                _Forwarding = false;
                _IncrementalValue = 3;
                Content c = Application.Current.Host.Content;
                c.IsFullScreen = true;
                // The full-screen layer paints the same media element through a VideoBrush, so no
                // second player or second download is needed.
                VideoBrush vb = new VideoBrush();
                vb.SetSource(MyMediaElement);
                vb.Stretch = Stretch.UniformToFill;
                Grid layoutRoot = (Grid)param;
                layoutRoot.Visibility = Visibility.Visible;
                layoutRoot.Background = vb;
            }
        }

        private bool CanSetFullScreen(object param)
        {
            Content c = Application.Current.Host.Content;
            return !c.IsFullScreen;
        }

        public ICommand ExitFullScreenCommand { get; set; }

        public void ExitFullScreen(object param)
        {
            Panel layoutRoot = (Panel)param;
            layoutRoot.Visibility = Visibility.Collapsed;
        }

        private bool CanExitFullScreen(object param)
        {
            Content c = Application.Current.Host.Content;
            return !c.IsFullScreen;
        }

        public ICommand RewindVideoCommand { get; set; }

        public void RewindVideo(object param)
        {
            // Switching direction starts the step again from 3, so the first rewind after
            // forwarding jumps 4 seconds; each further press adds 1 (5, 6, ...).
            if (_Forwarding)
                _IncrementalValue = 3;

            _Rewinding = true;
            _Forwarding = false;
            MyMediaElement.Pause();

            _IncrementalValue++;

            // The timer does the actual moving, so it must run even when the video was stopped or
            // paused.
            if (!progressTimer.IsEnabled)
                progressTimer.Start();
        }

        private bool CanRewindVideo(object param)
        {
            return MediaElementSet();
        }

        public ICommand ForwardVideoCommand { get; set; }

        public void ForwardVideo(object param)
        {
            // Mirrors RewindVideo: a switch from rewinding resets the step, so the first forward
            // tick jumps 4 seconds.
            if (_Rewinding)
                _IncrementalValue = 3;

            _Rewinding = false;
            _Forwarding = true;
            MyMediaElement.Pause();

            _IncrementalValue++;

            if (!progressTimer.IsEnabled)
                progressTimer.Start();
        }

        private bool CanForwardVideo(object param)
        {
            return MediaElementSet();
        }

        #endregion "Commands"

        #region "CodeBehind"

        void MyMediaElement_MediaOpened(object sender, RoutedEventArgs e)
        {
            // The total length is recorded before the first SetCurrentPosition, which compares the
            // position against it.
            TotalDurationProperty = MyMediaElement.NaturalDuration.TimeSpan.TotalSeconds;
            // A new timer is made on every open, and it must exist before PlayVideo calls Start on
            // it.
            progressTimer = new DispatcherTimer();
            progressTimer.Interval = TimeSpan.FromSeconds(1);
            progressTimer.Tick += new EventHandler(ProgressTimer_Tick);
            this.SetCurrentPosition();
            this.PlayVideo(null);
        }

        void ProgressTimer_Tick(object sender, EventArgs e)
        {
            int seconds;

            // During a scrub, the position moves by the whole step each tick. For example, at 40.8
            // seconds with a step of 5, rewinding gives 40 - 5 = 35 and forwarding gives 45; the
            // fraction is dropped first.
            if (_Rewinding || _Forwarding)
            {
                seconds = (int)MyMediaElement.Position.TotalSeconds;

                if (_Rewinding)
                    seconds = (int)(seconds - _IncrementalValue);

                if (_Forwarding)
                    seconds = (int)(seconds + _IncrementalValue);


                MyMediaElement.Position = new TimeSpan(0, 0, seconds);
            }

            // Runs on every tick, so the end and start checks also catch a scrub that moved past
            // either end.
            this.SetCurrentPosition();
        }

        /// <summary>
        /// Checks the position stored by the previous call against the ends, then stores the
        /// current one. That stored value reaching the total length, or going below zero after a
        /// rewind, leaves full screen, resets it to 0 and stops the video. StopVideo calls this
        /// method again, where the stored 0 skips both checks.
        /// </summary>
        private void SetCurrentPosition()
        {
            if(CurrentPositionProperty > 0)
            {
                if(CurrentPositionProperty >= TotalDurationProperty)
                {
                    Content c = Application.Current.Host.Content;
                    if (c.IsFullScreen == true)
                        c.IsFullScreen = false;

                    CurrentPositionProperty = 0;
                    StopVideo(null);
                }
            }
            else if (CurrentPositionProperty < 0)
                {
                    Content c = Application.Current.Host.Content;
                    if (c.IsFullScreen == true)
                        c.IsFullScreen = false;

                    CurrentPositionProperty = 0;
                    StopVideo(null);
                }

            // Minutes are floored from the total, so they go past 59: a position of 125.7 seconds
            // gives "02:05".
            CurrentProgressProperty = string.Format(
                "{0}:{1} / {2}:{3}",
                Math.Floor(MyMediaElement.Position.TotalMinutes).ToString("00"),
                MyMediaElement.Position.Seconds.ToString("00"),
                Math.Floor(MyMediaElement.NaturalDuration.TimeSpan.TotalMinutes).ToString("00"),
                MyMediaElement.NaturalDuration.TimeSpan.Seconds.ToString("00"));

            // Updated only after the checks above, so those checks see the position from one call
            // earlier.
            CurrentPositionProperty = MyMediaElement.Position.TotalSeconds;

            // The buffering property's setter also ends any scrub while buffering.
            MediaBufferingProperty = MyMediaElement.CurrentState == MediaElementState.Buffering;
            // BufferingProgress is a 0 to 1 fraction, so 0.456 is shown as "Buffering 46 %".
            MediaBufferingTimeProperty = string.Format("Buffering {0} %", (MyMediaElement.BufferingProgress * 100).ToString("##"));

        }

        private void LoadListOfVideos()
        {
            // The delegate runs once, when the service call completes; on an error the list and
            // the selection are left as they were.
            SilverlightVideos.GetVideos(BaseAddressProperty, delegate(Object sender, GetVideosCompletedEventArgs e)
            {
                if (e.Error == null)
                {
                    // The list is filled anew, so calling this again does not add the same names a
                    // second time.
                    SilverlightVideoList.Clear();
                    foreach (var item in e.Result)
                        SilverlightVideoList.Add(item);

                    if (SilverlightVideoList.Count > 0)
                    {
                        // The first video is chosen for the view and loaded, so a successful load
                        // leads straight to opening and playing it.
                        SelectedVideoInListProperty = 0;
                        SetVideo(SilverlightVideoList[0]);
                    }
                }
            });
        }

        #endregion "CodeBehind"

        #region "Properties & NotifyPropertyChanged"

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }


        public Uri SelectedVideoProperty
        {
            get { return _SelectedVideoProperty; }
            set
            {
                _SelectedVideoProperty = value;
                NotifyPropertyChanged("SelectedVideoProperty");
            }
        }

        public string CurrentProgressProperty
        {
            get { return _CurrentProgressProperty; }
            set 
            { 
                _CurrentProgressProperty = value;
                NotifyPropertyChanged("CurrentProgressProperty");
            }
        }

        public double TotalDurationProperty
        {
            get { return _TotalDurationProperty; }
            set 
            {
                _TotalDurationProperty = value;
                NotifyPropertyChanged("TotalDurationProperty");
            }
        }

        public double CurrentPositionProperty
        {
            get { return _CurrentPositionProperty; }
            set 
            { 
                _CurrentPositionProperty = value;
                NotifyPropertyChanged("CurrentPositionProperty");
            }
        }

        public int SelectedVideoInListProperty
        {
            get { return _SelectedVideoInListProperty; }
            set 
            {
                _SelectedVideoInListProperty = value;
                NotifyPropertyChanged("SelectedVideoInListProperty");
            }
        }

        public bool MediaBufferingProperty
        {
            get { return _MediaBufferingProperty; }
            set
            {
                _MediaBufferingProperty = value;
                NotifyPropertyChanged("MediaBufferingProperty");

                // Buffering ends any rewind or forward, so the timer no longer jumps the position
                // while the data is still loading.
                if (_MediaBufferingProperty)
                {
                    _Rewinding = false;
                    _Forwarding = false;
                    _IncrementalValue = 3;
                }
            }
        }

        public string MediaBufferingTimeProperty
        {
            get { return _MediaBufferingTimeProperty; }
            set
            {
                _MediaBufferingTimeProperty = value;
                NotifyPropertyChanged("MediaBufferingTimeProperty");
            }
        }

        public string BaseAddressProperty
        {
            get { return _BaseAddressProperty; }
            set
            {
                _BaseAddressProperty = value;
                NotifyPropertyChanged("BaseAddressProperty");
            }
        }

        public ObservableCollection<string> SilverlightVideoList
        {
            get { return _SilverlightVideoList; }
            private set
            {
                _SilverlightVideoList = value;
                NotifyPropertyChanged("SilverlightVideoList");
            }
        }


        /// <summary>
        /// True only when an element has been handed over and it has a source; the CanExecute
        /// checks for play, stop, pause, rewind and forward start with it.
        /// </summary>
        private bool MediaElementSet()
        {
            bool canExecute = false;

            if (MyMediaElement != null)
                if (MyMediaElement.Source != null)
                    canExecute = true;

            return canExecute;
        }

        #endregion
    }
}
