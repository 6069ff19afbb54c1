// Stand-in for the vendor library LogTracerPack: only the members 001 calls. When logging is on,
// each trace call appends a timestamped line to the trace file; otherwise nothing is written.
using System;
using System.IO;

namespace LogTracerPack
{
    public class LogTracer
    {
        readonly string _file;
        bool _logOn;

        public LogTracer(string file, bool logOn, bool debugOn, string key, bool flag)
        {
            _file = file;
            _logOn = logOn;
        }

        void Write(string kind, string text)
        {
            if (!_logOn)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.AppendAllText(_file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + kind + " " + text + Environment.NewLine);
        }

        public void Trace_Start(string text) { Write("START", text); }
        public void Trace_Stop(string text) { Write("STOP", text); }
        public void Trace_Information(string text) { Write("INFO", text); }
        public void Trace_Error(string text) { Write("ERROR", text); }
        public void StopLog() { _logOn = false; }
    }
}
