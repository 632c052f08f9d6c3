using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace QuanoDor.Controls.EntryPoint {
	/// <summary>
	/// Base of every panel. It is shown as a plain form or hosted as a child control of a parent
	/// form (TopLevel = false), never in a DockPanel.
	/// </summary>
	public class DockableEntryPointForm : DockContent {
		private SettingsManager settingsManager;
		private Form entryPointParent;
		private EntryPointType currentEntryPointType;
		private bool userActive;

		public DockableEntryPointForm() {
		}

		/// <summary>The settings store of the Settings path this panel was started with.</summary>
		public SettingsManager SettingsManager { get { return settingsManager; } }

		/// <summary>The form that started this panel with StartChild, or null.</summary>
		public Form EntryPointParent { get { return entryPointParent; } }

		public EntryPointType CurrentEntryPointType { get { return currentEntryPointType; } }

		/// <summary>Starts a child panel in this form: same settings store and entry type.</summary>
		public bool StartChild(DockableEntryPointForm child) {
			return child.Start(settingsManager, this, currentEntryPointType, null);
		}

		/// <summary>Runs OnStart; when the panel cancels, it is disposed and false is returned.</summary>
		internal bool Start(SettingsManager settings, Form parent, EntryPointType type, object entryArgs) {
			settingsManager = settings;
			entryPointParent = parent;
			currentEntryPointType = type;
			EntryPointArgs e = new EntryPointArgs(entryArgs, type);
			OnStart(e);
			if (e.Cancel) {
				Dispose();
				return false;
			}
			return true;
		}

		protected virtual void OnStart(EntryPointArgs e) {
		}

		/// <summary>Called when the user activates the panel (the form, or the hosted control gets focus).</summary>
		protected virtual void OnUserActivate(EventArgs e) {
		}

		protected virtual void OnUserDeactivate(EventArgs e) {
		}

		// The user-activation calls come in pairs: Activated/Deactivate for a form, Enter/Leave for
		// a hosted child. A shown form counts as activated and a closed one as deactivated even
		// where the window system gives it no focus (an X server without a window manager).
		private void SetUserActive(bool active, EventArgs e) {
			if (active == userActive) return;
			userActive = active;
			if (active) OnUserActivate(e); else OnUserDeactivate(e);
		}

		protected override void OnActivated(EventArgs e) {
			base.OnActivated(e);
			SetUserActive(true, e);
		}

		protected override void OnDeactivate(EventArgs e) {
			base.OnDeactivate(e);
			SetUserActive(false, e);
		}

		protected override void OnShown(EventArgs e) {
			base.OnShown(e);
			if (TopLevel) SetUserActive(true, e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e) {
			SetUserActive(false, e);
			base.OnFormClosed(e);
		}

		protected override void OnEnter(EventArgs e) {
			base.OnEnter(e);
			if (!TopLevel) SetUserActive(true, e);
		}

		protected override void OnLeave(EventArgs e) {
			base.OnLeave(e);
			if (!TopLevel) SetUserActive(false, e);
		}
	}
}
