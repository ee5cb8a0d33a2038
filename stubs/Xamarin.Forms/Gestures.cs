// Stand-in for Xamarin.Forms: gesture recognizers (tap, swipe, pan, pinch, drag, drop), their event args and drag data; the host raises them through Send* methods
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>
    /// Holds gesture recognizers that do nothing by themselves: the host calls their Send methods
    /// to simulate a user gesture. Each Send method runs the recognizer's command where one is set
    /// and raises its event, and drag data travels in an in-memory DataPackage.
    /// </summary>
    public interface IGestureRecognizer : System.ComponentModel.INotifyPropertyChanged { }

    public class GestureRecognizer : Element, IGestureRecognizer { }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter) { Parameter = parameter; }
        public object Parameter { get; }
    }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BP.Create<TapGestureRecognizer, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = BP.Create<TapGestureRecognizer, object>(nameof(CommandParameter));
        public static readonly BindableProperty NumberOfTapsRequiredProperty = BP.Create<TapGestureRecognizer, int>(nameof(NumberOfTapsRequired), 1);
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int NumberOfTapsRequired { get => (int)GetValue(NumberOfTapsRequiredProperty); set => SetValue(NumberOfTapsRequiredProperty, value); }
        public event EventHandler Tapped;

        /// <summary>The user tapped sender (the view holding this recognizer): runs Command, then raises Tapped with sender.</summary>
        public void SendTapped(View sender)
        {
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    public class SwipedEventArgs : EventArgs
    {
        public SwipedEventArgs(object parameter, SwipeDirection direction) { Parameter = parameter; Direction = direction; }
        public object Parameter { get; }
        public SwipeDirection Direction { get; }
    }

    public sealed class SwipeGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BP.Create<SwipeGestureRecognizer, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = BP.Create<SwipeGestureRecognizer, object>(nameof(CommandParameter));
        public static readonly BindableProperty DirectionProperty = BP.Create<SwipeGestureRecognizer, SwipeDirection>(nameof(Direction), default(SwipeDirection));
        /// <summary>
        /// Threshold is only stored, and nothing here reads it. Xamarin.Forms uses it as the
        /// distance a swipe must travel before it counts.
        /// </summary>
        public static readonly BindableProperty ThresholdProperty = BP.Create<SwipeGestureRecognizer, uint>(nameof(Threshold), 100u);
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public SwipeDirection Direction { get => (SwipeDirection)GetValue(DirectionProperty); set => SetValue(DirectionProperty, value); }
        public uint Threshold { get => (uint)GetValue(ThresholdProperty); set => SetValue(ThresholdProperty, value); }
        public event EventHandler<SwipedEventArgs> Swiped;

        /// <summary>The user swiped sender in direction: when Direction allows it, runs Command and raises Swiped.</summary>
        public void SendSwiped(View sender, SwipeDirection direction)
        {
            if (Direction != 0 && (Direction & direction) == 0) return;
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
            Swiped?.Invoke(sender, new SwipedEventArgs(CommandParameter, direction));
        }
    }

    public class PanUpdatedEventArgs : EventArgs
    {
        public PanUpdatedEventArgs(GestureStatus type, int gestureId, double totalx, double totaly) { StatusType = type; GestureId = gestureId; TotalX = totalx; TotalY = totaly; }
        public PanUpdatedEventArgs(GestureStatus type, int gestureId) : this(type, gestureId, 0, 0) { }
        public GestureStatus StatusType { get; }
        public int GestureId { get; }
        public double TotalX { get; }
        public double TotalY { get; }
    }

    public class PanGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty TouchPointsProperty = BP.Create<PanGestureRecognizer, int>(nameof(TouchPoints), 1);
        public int TouchPoints { get => (int)GetValue(TouchPointsProperty); set => SetValue(TouchPointsProperty, value); }
        public event EventHandler<PanUpdatedEventArgs> PanUpdated;
        /// <summary>
        /// The gesture id is always 0 here. Xamarin.Forms passes the platform's id so that
        /// simultaneous pans can be told apart.
        /// </summary>
        public void SendPan(View sender, GestureStatus status, double totalX, double totalY) => PanUpdated?.Invoke(sender, new PanUpdatedEventArgs(status, 0, totalX, totalY));
    }

    public class PinchGestureUpdatedEventArgs : EventArgs
    {
        public PinchGestureUpdatedEventArgs(GestureStatus status, double scale, Point origin) { Status = status; Scale = scale; ScaleOrigin = origin; }
        public PinchGestureUpdatedEventArgs(GestureStatus status) : this(status, 1, default(Point)) { }
        public GestureStatus Status { get; }
        public double Scale { get; } = 1;
        public Point ScaleOrigin { get; }
    }

    public sealed class PinchGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PinchGestureUpdatedEventArgs> PinchUpdated;
        /// <summary>
        /// ScaleOrigin is always the default point here. Xamarin.Forms passes the point that the
        /// pinch scales around.
        /// </summary>
        public void SendPinch(View sender, GestureStatus status, double scale) => PinchUpdated?.Invoke(sender, new PinchGestureUpdatedEventArgs(status, scale, default(Point)));
    }

    // ----- drag and drop -----

    [Flags]
    public enum DataPackageOperation { None = 0, Copy = 1 }

    public class DataPackagePropertySet : Dictionary<string, object> { }

    public class DataPackage
    {
        public DataPackagePropertySet Properties { get; } = new DataPackagePropertySet();
        public string Text { get; set; }
        public ImageSource Image { get; set; }
        public DataPackageView View => new DataPackageView(this);
    }

    public class DataPackageView
    {
        readonly DataPackage _package;
        internal DataPackageView(DataPackage package) { _package = package; }
        public DataPackagePropertySet Properties => _package.Properties;
        public Task<string> GetTextAsync() => Task.FromResult(_package.Text);
        public Task<ImageSource> GetImageAsync() => Task.FromResult(_package.Image);
    }

    public class DragStartingEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
        public bool Handled { get; set; }
        public DataPackage Data { get; } = new DataPackage();
    }

    public class DropCompletedEventArgs : EventArgs { }

    public class DragEventArgs : EventArgs
    {
        public DragEventArgs(DataPackage dataPackage) { Data = dataPackage; }
        public DataPackage Data { get; }
        public DataPackageOperation AcceptedOperation { get; set; } = DataPackageOperation.Copy;
    }

    public class DropEventArgs : EventArgs
    {
        public DropEventArgs(DataPackageView view) { Data = view; }
        public DataPackageView Data { get; }
        public bool Handled { get; set; }
    }

    public class DragGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CanDragProperty = BP.Create<DragGestureRecognizer, bool>(nameof(CanDrag), true);
        public static readonly BindableProperty DragStartingCommandProperty = BP.Create<DragGestureRecognizer, ICommand>(nameof(DragStartingCommand));
        public static readonly BindableProperty DropCompletedCommandProperty = BP.Create<DragGestureRecognizer, ICommand>(nameof(DropCompletedCommand));
        public bool CanDrag { get => (bool)GetValue(CanDragProperty); set => SetValue(CanDragProperty, value); }
        public ICommand DragStartingCommand { get => (ICommand)GetValue(DragStartingCommandProperty); set => SetValue(DragStartingCommandProperty, value); }
        public ICommand DropCompletedCommand { get => (ICommand)GetValue(DropCompletedCommandProperty); set => SetValue(DropCompletedCommandProperty, value); }
        public event EventHandler<DragStartingEventArgs> DragStarting;
        public event EventHandler<DropCompletedEventArgs> DropCompleted;

        /// <summary>The user starts dragging: raises DragStarting (and its command); returns the args (Data, Cancel).</summary>
        public DragStartingEventArgs SendDragStarting(View sender)
        {
            var args = new DragStartingEventArgs();
            DragStartingCommand?.Execute(args);
            DragStarting?.Invoke(this, args);
            return args;
        }

        public void SendDropCompleted()
        {
            var args = new DropCompletedEventArgs();
            DropCompletedCommand?.Execute(args);
            DropCompleted?.Invoke(this, args);
        }
    }

    public class DropGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty AllowDropProperty = BP.Create<DropGestureRecognizer, bool>(nameof(AllowDrop), true);
        public static readonly BindableProperty DropCommandProperty = BP.Create<DropGestureRecognizer, ICommand>(nameof(DropCommand));
        public bool AllowDrop { get => (bool)GetValue(AllowDropProperty); set => SetValue(AllowDropProperty, value); }
        public ICommand DropCommand { get => (ICommand)GetValue(DropCommandProperty); set => SetValue(DropCommandProperty, value); }
        public event EventHandler<DragEventArgs> DragOver;
        /// <summary>
        /// No method here raises DragLeave, and SendDrop raises DragOver only once, just before the
        /// drop. Xamarin.Forms raises DragOver and DragLeave separately as a drag moves over the
        /// view and leaves it.
        /// </summary>
        public event EventHandler<DragEventArgs> DragLeave;
        public event EventHandler<DropEventArgs> Drop;

        /// <summary>The dragged data is dropped here: DragOver, then Drop (and its command) when allowed.</summary>
        public void SendDrop(DataPackage data)
        {
            if (!AllowDrop) return;
            DragOver?.Invoke(this, new DragEventArgs(data));
            var args = new DropEventArgs(data.View);
            DropCommand?.Execute(args);
            Drop?.Invoke(this, args);
        }
    }
}
