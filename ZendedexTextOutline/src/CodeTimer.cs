/*
 * Keeps named timings. Start records the current DateTime.Now tick count under a name, End records
 * the end tick, and Get returns the difference as a TimeSpan. Starting a name already in use
 * throws from Dictionary.Add. End or Get with an unknown name throws KeyNotFoundException, and Get
 * before End throws InvalidOperationException.
 */
using System.Collections.Generic;
using System;
namespace Zendedex.Text.Outline {
    public class CodeTimer {
		public CodeTimer() {
			Items = new Dictionary<string, CodeTimerItem>();
		}

		Dictionary<string, CodeTimerItem> Items { get; set; }

		public void Start(string name) {
			Items.Add(name, new CodeTimerItem(name));
		}

		public void End(string name) {
			Items[name].End();
		}

		public TimeSpan Get(string name) {
			return Items[name].GetTimeSpan();
		}

		public IEnumerable<string> GetNames() {
			return Items.Keys;
		}

		private class CodeTimerItem {
			public CodeTimerItem(string name) {
				Name = name;
				StartTick = DateTime.Now.Ticks;
			}

			public string Name { get; set; }
			public long? StartTick { get; set; }
			public long? EndTick { get; set; }
			public bool Ended { get { return EndTick != null; } }

			public void End() {
				EndTick = DateTime.Now.Ticks;
			}

			public TimeSpan GetTimeSpan() {
				if (Ended) {
					return TimeSpan.FromTicks(EndTick.Value - StartTick.Value);
				} else {
					throw new InvalidOperationException("The timer has not been ended.");
				}
			}
		}
	}
}
