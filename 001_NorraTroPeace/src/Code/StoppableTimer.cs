using System;
using Xamarin.Forms;

namespace NorraTro.Peace.Code
{
    // A Device timer that can be stopped and started again; runs the callback on the main thread every interval (or once).
    public class StoppableTimer
    {
        private readonly TimeSpan interval;
        private readonly Action callback;
        private readonly bool runOnce;
        private int generation;

        public bool IsRunning { get; private set; }

        public StoppableTimer(TimeSpan interval, Action callback, bool runOnce = false)
        {
            this.interval = interval;
            this.callback = callback;
            this.runOnce = runOnce;
        }

        public void Start()
        {
            if (IsRunning)
                return;
            IsRunning = true;
            int current = ++generation;
            Device.StartTimer(interval, () =>
            {
                if (!IsRunning || current != generation)
                    return false;
                if (runOnce)
                    IsRunning = false;
                callback?.Invoke();
                return IsRunning && current == generation;
            });
        }

        public void Stop()
        {
            IsRunning = false;
            generation++;
        }
    }
}
