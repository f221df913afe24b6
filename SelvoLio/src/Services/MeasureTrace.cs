/*
 * Times one interval between Start and Stop and writes labels and elapsed milliseconds to the
 * console; calls are compiled away unless MEASURE is defined.
 */
using System.Diagnostics;

namespace SelvoLio.Services
{
    public static class MeasureTrace
    {
        private static long S_Start;

        [Conditional("MEASURE")]
        public static void Start(string label)
        {
            S_Start = Stopwatch.GetTimestamp();
            Console.WriteLine("[mesure] " + label);
        }

        [Conditional("MEASURE")]
        public static void Stop(string label)
        {
            // A Stop without a pending Start prints nothing; one shared timestamp means nested
            // intervals overwrite each other.
            if (S_Start == 0) return;
            double elapsed = Stopwatch.GetElapsedTime(S_Start).TotalMilliseconds;
            S_Start = 0;
            Console.WriteLine($"[mesure] {label} : {elapsed:F0} ms");
        }
    }
}
