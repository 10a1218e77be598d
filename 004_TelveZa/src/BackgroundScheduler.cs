/*
 * Wraps a System.Timers.Timer that, once started, raises OnScheduleInterval at each interval and
 * logs every tick. StartScheduler builds the timer only on its first call and then starts it.
 * StopScheduler halts the timer but keeps the instance, so a later start resumes with the first
 * interval. Both methods log failures and return false instead of throwing.
 */
using System;
using System.Timers;

namespace TelveZa
{
    internal class BackgroundScheduler
    {
        public delegate void OnScheduleIntervalEventHandler(int lInfo, string bsInfo);

        /// <summary>
        /// Raised from the Elapsed handler, which System.Timers.Timer runs on a thread-pool thread,
        /// so subscribers run off the caller's thread; this class passes 1 and an empty string.
        /// </summary>
        public event OnScheduleIntervalEventHandler OnScheduleInterval;

        private System.Timers.Timer _timer;

        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Logging.DebugMessage("Scheduler interval reached", Logging.MsgTypes.msgDebug, "BackgroundScheduler._timer_Elapsed");
            OnScheduleInterval?.Invoke(1, "");
        }

        ~BackgroundScheduler()
        {
            if (_timer != null) _timer.Stop();
            _timer = null;
        }

        /// <summary>
        /// Returns true when no timer was ever created, since there is nothing to stop.
        /// </summary>
        public bool StopScheduler()
        {
            try
            {
                if (_timer == null)
                    return true;

                _timer.Stop();
                Logging.DebugMessage("Scheduler stopped", Logging.MsgTypes.msgInformation, "BackgroundScheduler.StopScheduler");
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to stop scheduler >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "BackgroundScheduler.StopScheduler");
                return false;
            }
        }

        public bool StartScheduler(Int64 lInterval)
        {
            try
            {
                Logging.DebugMessage("Starting scheduler", Logging.MsgTypes.msgInformation, "BackgroundScheduler.StartScheduler");
                // Only the first call builds the timer, so the interval passed on later calls is
                // ignored. A zero or negative interval makes the Timer constructor throw, which
                // the catch turns into false.
                if (_timer == null)
                {
                    _timer = new Timer(lInterval);
                    _timer.Elapsed += _timer_Elapsed;
                }

                _timer.Start();

                Logging.DebugMessage("Scheduler OK", Logging.MsgTypes.msgInformation, "BackgroundScheduler.StartScheduler");
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Failed to start scheduler >> " + Logging.FormatError(ex), Logging.MsgTypes.msgError, "BackgroundScheduler.StartScheduler");
                return false;
            }
        }
    }
}
