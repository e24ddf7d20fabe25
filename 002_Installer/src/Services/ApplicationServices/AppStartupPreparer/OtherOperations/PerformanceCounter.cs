/*
 * Times how long it takes to fill an ArrayList with 10,000,000 string references, after a
 * 1,000-item warm-up and forced garbage collection. It stores the elapsed time in the static
 * BenchmarkTestResult and logs it. ShutdownAfterFailed is false, so a failure does not close the
 * app, but ExecuteOperations still returns false for it.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.ApplicationServices.AppStartupPreparer.OtherOperations
{
    public class PerformanceCounter : IStartupOperation
    {
        private const int WarmUpIterations = 1000;
        private const int BenchTestIterations = 10_000_000;
        /// <summary>
        /// Holds the most recently filled list, so the list stays reachable until Reset sets this
        /// field to null.
        /// </summary>
        private static ArrayList? _benchList;

        public static TimeSpan? BenchmarkTestResult { get; private set; }

        public bool ShutdownAfterFailed => false;

        public int OperationExecutionOrder => 8;

        public bool Execute()
        {
            try
            {
	            // Raises process and thread priority to reduce scheduling noise in the timing.
	            // Both are restored once the measured run ends.
	            var process = Process.GetCurrentProcess();
	            var priorityClass = process.PriorityClass;
	            var threadPriority = Thread.CurrentThread.Priority;
	            process.PriorityClass = ProcessPriorityClass.High;
	            Thread.CurrentThread.Priority = ThreadPriority.Highest;

	            var benchmarkStopwatch = new Stopwatch();

	            // The warm-up run makes FillArray and the ArrayList calls execute once before
	            // timing, so their JIT compilation happens outside the measured run.
	            FillArray(WarmUpIterations);
	            Reset();

	            // Collecting, waiting for finalizers and collecting again also frees objects that
	            // finalizers released, which lowers the chance of a collection during the timed
	            // loop.
	            GC.Collect();
	            GC.WaitForPendingFinalizers();
	            GC.Collect();

	            benchmarkStopwatch.Start();
	            FillArray(BenchTestIterations);
	            benchmarkStopwatch.Stop();
	            process.PriorityClass = priorityClass;
	            Thread.CurrentThread.Priority = threadPriority;

	            BenchmarkTestResult = benchmarkStopwatch.Elapsed;

	            Logger.Message($"Benchmark test result: {benchmarkStopwatch.Elapsed.TotalMilliseconds} milliseconds ({benchmarkStopwatch.Elapsed.TotalSeconds} sec).");
	            Reset();

	            return true;
            }
            catch (Exception ex)
            {
	            if (!Logger.IsLoggerPrepared)
	            {
		            throw;
	            }

	            Logger.Exception(ex, "Something went wrong while running benchmark test.");
            }

			return false;
        }

        private static void FillArray(int iterations)
        {
            var array = new ArrayList();

            for (int i = 0; i < iterations; i++)
				array.Add("bench test");

            _benchList = array;
        }

        private static void Reset()
        {
            _benchList = null;
        }
    }
}
