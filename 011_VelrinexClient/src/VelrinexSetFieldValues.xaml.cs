/*
 * A user control on the desktop that asks whether to update the records currently selected there.
 * Setting Desktop captures the desktop's selected ids and passes its connector to Init, and Start
 * then puts the count in the prompt. Releasing Escape, or clicking the set-values button, removes
 * the control from the desktop.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Logging;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Logging;

namespace Velrinex.Client;

public partial class VelrinexSetFieldValues : UserControl, IPluginObject, IPluginObjectBase, IDesktopUserControl {
	/// <summary>
	/// Escape and the button click both use this field, so Desktop must be set before either one
	/// fires.
	/// </summary>
	private VelrinexDesktop _desktop;
	/// <summary>
	/// It starts empty, so Start shows 0 until a desktop is assigned.
	/// </summary>
	private List<string> ids;

	private bool _Default;
	private IEvents _events;
	private IServerConnector _connector;

	public VelrinexSetFieldValues() {
		this.ids = new List<string>();
		this.InitializeComponent();
		this.KeyUp += (e, args)
			=> {
			if (args.Key != Key.Escape) {
				return;
			}

			this._desktop.RemoveElement(this, false, true);
		}
		;
	}

	public bool IsCloseable {
		get {
			return true;
		}
	}

	public void Start() {
		try {
			// For example, three selected ids give "Update 3 records ?". A failure is logged
			// instead of thrown.
			this.textCountRecords.Text = string.Format("Update {0} records ?", this.ids.Count);
		} catch (Exception x) {
			this.Log(x, "VelrinexSetFieldValues Start error", true);
		}
	}

	public bool Default {
		get {
			return this._Default;
		}
		set {
			this._Default = value;
		}
	}

	public IEvents Events {
		get {
			return this._events;
		}
		set {
			this._events = value;
		}
	}

	public IServerConnector Connector {
		get {
			return this._connector;
		}
		set {
			this._connector = value;
		}
	}

	public void Init(IServerConnector connector) {
	}

	public System.Threading.Tasks.Task DoEvent(Velrinex.Client.Common.DataLayer.ServerClasses.IEvent @event) {
		return System.Threading.Tasks.Task.CompletedTask;
	}

	public Velrinex.Client.Windows.Controls.VelrinexDesktop Desktop {
		get {
			return this._desktop;
		}
		set {
			this._desktop = value;
			// The selection is read only here, so later selection changes on the desktop do not
			// reach this control.
			this.ids = this._desktop.GetSelectedIds();
			this.Init(this._desktop.Connector);
		}
	}
	
	public void Focus() {
	}

	private void ButtonSetValues_Click(object sender, System.Windows.RoutedEventArgs e) {
		try {
			MessageBox.Show("AA", string.Empty, MessageBoxButton.OK);
			// If this throws, the error is logged and shown, and the control stays open.
			this._desktop.RemoveElement(this, false, true);
		} catch (Exception x) {
			this.Log(x, "Error in VelrinexSetFieldValues");
			MessageBox.Show(string.Format("Error: {0}", x.Message), string.Empty, MessageBoxButton.OK);
		}
	}
}
