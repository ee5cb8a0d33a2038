// Stand-in for Microcharts: the chart models (Chart, LineChart, ChartEntry) and the Forms ChartView that shows one (nothing is drawn).
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Microcharts
{
    public class ChartEntry
    {
        public ChartEntry(float value)
        {
            Value = value;
        }

        public float Value { get; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SKColor Color { get; set; } = SKColors.Black;
    }

    public abstract class Chart
    {
        private IEnumerable<ChartEntry> entries = Enumerable.Empty<ChartEntry>();

        public IEnumerable<ChartEntry> Entries
        {
            get => entries;
            set => entries = value ?? Enumerable.Empty<ChartEntry>();
        }
    }

    public class LineChart : Chart
    {
    }
}

namespace Microcharts.Forms
{
    /// <summary>
    /// Unlike Microcharts' ChartView, which draws its Chart whenever the surface paints, this stub
    /// has no paint handler, so nothing is drawn.
    /// </summary>
    public class ChartView : SKCanvasView
    {
        public static readonly BindableProperty ChartProperty =
            BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView), null, propertyChanged: (bindable, oldValue, newValue) => ((ChartView)bindable).InvalidateSurface());

        public Chart Chart
        {
            get => (Chart)GetValue(ChartProperty);
            set => SetValue(ChartProperty, value);
        }
    }
}
