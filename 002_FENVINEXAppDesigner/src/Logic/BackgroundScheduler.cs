/*
 * Waits for a pause in editing before passing the text on. Each In_DocumentChanged call records
 * the text and time and starts a 500 ms timer. Once more than two seconds pass without a further
 * change, the timer stops and Out_Document receives a Document built from the last text, with an
 * empty file name and all loggers set to one LogToNoWhere. System.Timers.Timer raises Elapsed on a
 * thread-pool thread, so Out_Document handlers run off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.DataTypes;
using FENVINEX.Logging;

namespace FENVINEX.AppDesigner.Logic
{
    public class BackgroundScheduler
    {
        DateTime _LastChangeTime;
        string _ChangedText;
        System.Timers.Timer _TimeToCheckTimer;

        public event Action<Document> Out_Document;

        public BackgroundScheduler()
        {
            _LastChangeTime = DateTime.Now;
            _ChangedText = null;
            _TimeToCheckTimer = new System.Timers.Timer(500d);
            _TimeToCheckTimer.Elapsed += TimeToCheckTimer_Elapsed;
        }

        private void TimeToCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            var currentTime = DateTime.Now;
            var span = currentTime.Subtract(_LastChangeTime);
            // With changes at 0 s and 1.2 s, the tick at 3.0 s sees 1.8 s and waits, and the tick
            // at 3.5 s sees 2.3 s and emits. Null or empty text never emits, and the timer keeps
            // ticking.
            if (span.TotalSeconds > 2.0 && !string.IsNullOrEmpty(_ChangedText))
            {
                // Stopped before emitting; the next In_DocumentChanged call starts it again.
                _TimeToCheckTimer.Stop();
                Document document = new Document(string.Empty);
                document.Lines = _ChangedText.Split(new string[] { Environment.NewLine, }, StringSplitOptions.None);
                document.Application = new AppDefinition();
                document.Application.ErrorLogger = new LogToNoWhere();
                document.Application.ProgressLogger = document.Application.ErrorLogger;
                document.Application.BasicLogger = document.Application.ErrorLogger;
                document.Application.FlowText = new List<string>(document.Lines);
                if (Out_Document != null) Out_Document(document);
            }
        }

        public void In_DocumentChanged(string text)
        {
            _LastChangeTime = DateTime.Now;
            _ChangedText = text;

            // Start timer checking for user stopped typing.
            if (!_TimeToCheckTimer.Enabled) _TimeToCheckTimer.Start();
        }
    }
}
