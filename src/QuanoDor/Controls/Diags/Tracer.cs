using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace QuanoDor.Controls.Diags {
	/// <summary>Writes a call trace through System.Diagnostics.Trace.</summary>
	public static class Tracer {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Entering() {
			Trace.WriteLine("Entering " + Caller());
			Trace.Indent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Exiting() {
			Trace.Unindent();
			Trace.WriteLine("Exiting " + Caller());
		}

		public static void WriteLine(string message) {
			Trace.WriteLine(message);
		}

		public static void Warn(string message) {
			Trace.WriteLine("Warning: " + message);
		}

		/// <summary>Traces the message when the condition is false (no dialog).</summary>
		public static void Assert(bool condition, string message) {
			if (!condition) Trace.WriteLine("Assertion failed: " + message);
		}

		// Frame 0 is Caller, 1 is Entering/Exiting, 2 is the traced method.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string Caller() {
			MethodBase method = new StackFrame(2).GetMethod();
			return method == null ? "?" : method.DeclaringType.Name + "." + method.Name;
		}
	}
}
