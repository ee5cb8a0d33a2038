using System;
using System.Threading;
using System.Threading.Tasks;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
namespace LanmeRen.NativeControls
{
    public class PlayerActionProgressbar : ContentView
    {
        private bool isRunning = false;
        private CancellationTokenSource cts;
        private SKCanvasView canvasView;

        private int duration = 10; 
        public int Duration
        {
            get => duration;
            // Values of zero or less become 1, so the division in the countdown never divides by
            // zero.
            set => duration = value > 0 ? value : 1;
        }
        private float progress = 1.0f; 

        public PlayerActionProgressbar()
        {
            canvasView = new SKCanvasView();
            canvasView.PaintSurface += OnCanvasViewPaintSurface;
            Content = canvasView;
        }

        private void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;
            canvas.Clear();

            float width = e.Info.Width;
            float height = e.Info.Height;   
            // The 10-pixel inset keeps the 10-pixel stroke inside the canvas. For example, a
            // 200x100 surface gives radius 40.
            float radius = Math.Min(width, height) / 2 - 10; 
            SKPoint center = new SKPoint(width / 2, height / 2);

          
            float strokeWidth = 10;
            using (SKPaint backgroundPaint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                StrokeWidth = strokeWidth,             
                Color = SKColors.Gray,
                IsAntialias = true
            })
            {
                using (SKPaint progressPaint = new SKPaint
                {
                    Style = SKPaintStyle.Stroke,
                    StrokeWidth = strokeWidth,
                    Color = SKColors.Green,
                    StrokeCap = SKStrokeCap.Round,
                    IsAntialias = true
                })
                {
                
                    canvas.DrawCircle(center, radius, backgroundPaint);

           
                    // The sweep shrinks as progress falls. For example, Duration 10 at i = 4 gives
                    // progress 0.4 and a 144-degree arc.
                    float sweepAngle = 360 * progress; 
                    using (SKPath progressPath = new SKPath())
                    {
                       
                        progressPath.AddArc(
                            new SKRect(center.X - radius, center.Y - radius, center.X + radius, center.Y + radius),
                            -90, sweepAngle              
                        );

                        canvas.DrawPath(progressPath, progressPaint);
                    }
                }
            }
        }

        public void StartCountdown()
        {
            // Calling this again while a countdown runs does nothing, so two loops never share one
            // bar.
            if (isRunning) return;
            isRunning = true;
            cts = new CancellationTokenSource();
            var token = cts.Token;

            Task.Run(async () =>
            {
                // This runs Duration + 1 ticks. The last tick (i = 0) draws an empty ring.
                for (int i = Duration; i >= 0; i--)
                {
                    if (token.IsCancellationRequested)
                    {
                        isRunning = false;
                        return;
                    }

                    progress = (float)i / Duration; 

                    // The redraw has to run on the UI thread, but this loop runs on a worker
                    // thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        canvasView.InvalidateSurface();
                    });

                    try
                    {
                        // Cancelling during the wait throws here, which ends the loop.
                        await Task.Delay(1000, token);
                    }
                    catch (TaskCanceledException)
                    {
                        isRunning = false;
                        return;
                    }
                }

                isRunning = false;
            }, token);
        }

        public void StopCountdown()
        {
            cts?.Cancel();
            isRunning = false;
        }
    }
}
