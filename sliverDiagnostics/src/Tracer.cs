/*
 * Writes indented, nested trace lines through System.Diagnostics.Trace, and can time each nested
 * block with the Windows performance counter. WriteStart pushes a block's label and start tick
 * onto two parallel stacks and deepens the shared indent. WriteEnd pops both, undoes the indent
 * and writes the elapsed milliseconds on the End line. Every line goes through Write, which adds
 * the optional thread id, date, counter and time columns. Each WriteEnd must follow a matching
 * WriteStart made while Enabled was on, or the stack pops fail.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;

namespace sliver.Diagnostics {
	public sealed class Tracer {
		#region DLL Hooks
		[SuppressUnmanagedCodeSecurity]
		[DllImport("KERNEL32")]
		private static extern bool QueryPerformanceCounter(ref long lpPerformanceCount);

		[SuppressUnmanagedCodeSecurity]
		[DllImport("KERNEL32")]
		private static extern bool QueryPerformanceFrequency(ref long lpFrequency);
		#endregion

		private const int   _startCol     = 25;
		private const string _emptyPerfTime = "           ";

		public static bool     TrackTime     = false;
		public static int      IndentSize    = 2;
		public static bool     FlushOnWrite  = false;
		public static bool     Enabled       = false;
		public static bool     ShowDateTime  = false;
		public static bool     ShowCounter   = true;
		public static bool     ShowThreadID  = false;

		private static Stack   _stack        = new Stack();
		private static Stack   _perfStack    = new Stack();
		private static string  _indent       = "";
		private static string  _perfTime     = _emptyPerfTime;

		static long _perfFrequency = 0;
		static long _counter       = 1;

		//-----------------------------------------------------------------------------
		static Tracer() {
			Trace.WriteLine("\nStarting Trace " + DateTime.Now);
			QueryPerformanceFrequency(ref _perfFrequency);
		}
		private Tracer() {}

		//-----------------------------------------------------------------------------
		public static void WriteStart(string text) {
			WriteStart(text, false);
		}

		//-----------------------------------------------------------------------------
		public static void WriteStart(string text, bool highlight) {
			if (!Enabled)
				return;

			// Label and start tick go on parallel stacks, so the two must always be pushed and
			// popped together.
			_stack.Push(text);

			// A start time is pushed for every block, so WriteEnd always has one to pop; 0 marks a
			// block started while TrackTime was off.
			long time = 0;
			if (TrackTime) {
				QueryPerformanceCounter(ref time);
			}
			_perfStack.Push(time);

			Write("Start " + text, highlight);
			// The Start line is written at the old depth, and lines inside the block are indented
			// IndentSize spaces further.
			_indent = new String(' ', _indent.Length + IndentSize);
		}

		//-----------------------------------------------------------------------------
		public static void WriteStartMethod() {
			WriteStartMethodPrivate(false);
		}

		//-----------------------------------------------------------------------------
		public static void WriteStartMethod(bool highlight) {
			WriteStartMethodPrivate(highlight);
		}

		//-----------------------------------------------------------------------------
		private static void WriteStartMethodPrivate(bool highlight) {
			if (!Enabled)
				return;

			// Frame 0 is this method and frame 1 the public WriteStartMethod overload, so frame 2
			// is the method that called the tracer.
			StackFrame frame     = new StackFrame(2);
			MethodBase method    = frame.GetMethod();
			string     className = method.DeclaringType.Name;
			string     methodName= method.Name;

			WriteStart(className + "." + methodName, highlight);
		}

		//-----------------------------------------------------------------------------
		public static void WriteEnd() {
			if (!Enabled)
				return;

			// The indent is cut before writing, so the End line lines up with its Start line.
			_indent = new String(' ', _indent.Length - IndentSize);

			// Popped whether or not TrackTime is on, so start times stay paired with their blocks
			// when it is switched inside an open block; such a block shows no time.
			long startTime = (long)_perfStack.Pop();
			if (TrackTime && startTime != 0) {
				long time = 0;

				if (QueryPerformanceCounter(ref time)) {
					// Ticks become milliseconds. With a frequency of 10,000,000 and a difference
					// of 25,000 ticks, this is 0.0025 s, 2.5 ms, shown as "0002.500ms ".
					float seconds         =  (float)(time - startTime) / _perfFrequency;
					float milliseconds    =  seconds * 1000.0f;
					_perfTime             =  String.Format("{0:0000.000}ms ", milliseconds);
				}

				else
					_perfTime = "(error)";
			}

			Write("End " + _stack.Pop().ToString());

			if (FlushOnWrite)
				Trace.Flush();
		}

		//-----------------------------------------------------------------------------
		public static void Write(string text) {
			Write(text, false);
		}

		//-----------------------------------------------------------------------------
		public static void Write(string text, bool highlight) {
			if (!Enabled)
				return;

			// With ShowDateTime on, the date plus padding fills 25 characters, so later columns
			// line up.
			string dt      = ShowDateTime ? DateTime.Now.ToString() + " " : "";
			string dtspace = ShowDateTime ? new String(' ', _startCol - dt.Length) : "";
			// The counter moves only on lines that show it, so numbering stays gapless.
			string counter = ShowCounter  ? String.Format("{0:000000} ", _counter++) : "";
			string perf    = TrackTime    ? _perfTime : "";
			string threadid= ShowThreadID ? String.Format("[{0:0000}] ", AppDomain.GetCurrentThreadId()) : "";
			string start   = highlight    ? "* " : "  ";

			Trace.WriteLine(threadid + dt + dtspace + counter + perf + start + _indent + text);

			// Clears the time after each line, so a time set by WriteEnd appears only on its End
			// line and other lines show blank padding.
			_perfTime = _emptyPerfTime;
		}

		//-----------------------------------------------------------------------------
		public static void WriteFormat(string text, params object[] args) {
			// The text is a composite format string, so literal braces in it must be doubled.
			Write(String.Format(text, args), false);
		}

		//-----------------------------------------------------------------------------
		public static void WriteFormat(string text, bool highlight, params object[] args) {
			Write(String.Format(text, args), highlight);
		}
	}
}
