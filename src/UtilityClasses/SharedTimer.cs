namespace BraroDex.UtilityClasses
{
    using System;
    using System.Threading.Tasks;
    using System.Threading;
    using BraroDex;

    /// <summary>
    /// Calls Tick after every Interval until Stop is called, or only once when RunOnce is set.
    /// </summary>
    public class SharedTimer
    {
        CancellationTokenSource ct1;
        public bool IsRunning { get; private set; }

        public string iplist = string.Empty;


        public TimeSpan Interval { get; set; }
        public Action Tick { get; set; }
        public bool RunOnce { get; set; }
        public Action Stopped { get; set; }
        public Action Started { get; set; }

        public SharedTimer(TimeSpan interval, Action tick =  null, bool runOnce = false,string ip = "")
        {
            this.Interval = interval;
            this.Tick = tick;
            this.RunOnce = runOnce;

            // Each instance with an ip bumps the shared ModCommon.IsCheck counter, so iplist ends
            // in a number unique to it, e.g. "-3".
            if (ip != "")
            {
                ModCommon.IsCheck++;
                iplist = string.Format("{0}-{1}", ip, ModCommon.IsCheck);
            }
        }

        public SharedTimer Start()
        {
            if (!this.IsRunning)
            {
                this.IsRunning = true;
                this.Started?.Invoke();
                // Each Start gets a fresh token source, because a cancelled one stays cancelled
                // and would end the next loop at once.
                this.ct1 = new CancellationTokenSource();
                // Not awaited, so Start returns at once and the loop runs until IsRunning is
                // cleared.
                this.RunTimer();
            }

            return this;
        }

        public void Stop()
        {
            this.IsRunning = false;
            this.ct1?.Cancel();
            this.Stopped?.Invoke();
        }

        async Task RunTimer()
        {
            try
            {
                while (this.IsRunning)
                {
                    // Wait for the interval
                    await Task.Delay(this.Interval, ct1.Token);

                    // If we're invoking after having stopped, we can get out early
                    if (this.IsRunning)
                    {

                        // Call the tick
                        this.Tick?.Invoke();

                        // Check to see if we're one time only, then stop
                        if (this.RunOnce)
                        {
                            this.Stop();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Cancellation from Stop ends the loop quietly. Any other exception, such as one
                // thrown by Tick, stops the timer and raises Stopped.
                if (!(ex is OperationCanceledException))
                {
                    this.Stop();
                }
            }
        }

        /// <summary>
        /// Clears IsRunning but does not cancel a pending delay. When that delay ends, the loop
        /// exits without ticking.
        /// </summary>
        public void ReleaseMemory()
        {
            try
            {
              this.IsRunning = false;
                this.Tick = null;
                this.Stopped = null;
                this.Started = null;
                
            }
            catch(Exception ex)
            {
            }
        }
    }

}
