using System;

namespace QuanoDor.Controls.EntryPoint {
	/// <summary>How a panel was started.</summary>
	public enum EntryPointType {
		/// <summary>Started on its own (a script config without Args, or a parent window).</summary>
		Window,
		/// <summary>Started by a toolbar script, whose Args are in EntryArgs.</summary>
		Toolbar
	}

	/// <summary>What a panel gets in OnStart; setting Cancel stops the start (no window is shown).</summary>
	public class EntryPointArgs : EventArgs {
		private readonly object entryArgs;
		private readonly EntryPointType type;

		public EntryPointArgs(object entryArgs, EntryPointType type) {
			this.entryArgs = entryArgs;
			this.type = type;
		}

		/// <summary>The script's Args as <c>new object[] { Args }</c>, or null.</summary>
		public object EntryArgs { get { return entryArgs; } }

		public EntryPointType Type { get { return type; } }

		public bool Cancel { get; set; }
	}
}
