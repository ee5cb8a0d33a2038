// Stand-in for TouchEffect: TouchView (a ContentView that reports a completed touch) and its event args.
using System.Windows.Input;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace TouchEffect
{
    public delegate void TouchViewCompletedHandler(TouchView sender, TouchCompletedEventArgs args);

    public class TouchView : ContentView
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TouchView), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TouchView), null);

        public static readonly BindableProperty RegularScaleProperty =
            BindableProperty.Create(nameof(RegularScale), typeof(double), typeof(TouchView), 1.0);

        public static readonly BindableProperty PressedScaleProperty =
            BindableProperty.Create(nameof(PressedScale), typeof(double), typeof(TouchView), 1.0);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>Scale at rest; a press would go to PressedScale and back, which ends at once here.</summary>
        public double RegularScale
        {
            get => (double)GetValue(RegularScaleProperty);
            set => SetValue(RegularScaleProperty, value);
        }

        public double PressedScale
        {
            get => (double)GetValue(PressedScaleProperty);
            set => SetValue(PressedScaleProperty, value);
        }

        public event TouchViewCompletedHandler Completed;

        /// <summary>Host hook: the phone taps the view. A disabled view ignores it (false); otherwise Completed is raised
        /// with CommandParameter and Command runs when it can.</summary>
        public bool SendCompleted()
        {
            if (!IsEnabled) return false;
            var parameter = CommandParameter;
            Completed?.Invoke(this, new TouchCompletedEventArgs(parameter));
            var command = Command;
            if (command != null && command.CanExecute(parameter)) command.Execute(parameter);
            return true;
        }
    }
}

namespace TouchEffect.EventArgs
{
    public class TouchCompletedEventArgs : System.EventArgs
    {
        public TouchCompletedEventArgs(object parameter) { Parameter = parameter; }

        public object Parameter { get; }
    }
}

namespace TouchEffect.Forms
{
    /// <summary>The args type of the package's older layout, named by one handler.</summary>
    public class TouchCompletedEventArgs : System.EventArgs
    {
        public TouchCompletedEventArgs(object parameter) { Parameter = parameter; }

        public object Parameter { get; }
    }
}

namespace TouchEffect.Effect.Sample.Models
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class TouchEffectSampleModelsNamespacePlaceholder { }
}

namespace TouchTracking
{
    /// <summary>Placeholder: the code imports this namespace but uses nothing of it.</summary>
    internal static class TouchTrackingNamespacePlaceholder { }
}
