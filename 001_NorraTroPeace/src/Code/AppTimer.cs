using System;
using System.Timers;
using Xamarin.Forms;

namespace NorraTro.Peace.Code
{
    // The Tasbeeh page's auto-run timers (first written as System.Timers.Timer, which runs on the machine's clock):
    // a Device timer with the same members, so it runs on the phone's clock; Elapsed is raised every Interval until Stop.
    public class AppTimer
    {
        private int generation;

        public double Interval { get; set; } = 100d;
        public event ElapsedEventHandler Elapsed;

        public void Start()
        {
            int current = ++generation;
            Device.StartTimer(TimeSpan.FromMilliseconds(Interval), () =>
            {
                if (current != generation)
                    return false;
                Elapsed?.Invoke(this, new ElapsedEventArgs(DateTime.Now));
                return current == generation;
            });
        }

        // AyatList's scroll timer is made as a System.Timers.Timer: it runs as this one, on the phone's clock
        public static implicit operator AppTimer(System.Timers.Timer timer) => new AppTimer();

        public void Stop()
        {
            generation++;
        }
    }
}
