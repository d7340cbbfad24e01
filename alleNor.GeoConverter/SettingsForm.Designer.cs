using System;
using System.Windows.Forms;

namespace alleNor.GeoConverter
{
	partial class SettingsForm
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
			this.tcSettings = new System.Windows.Forms.TabControl();
			this.tpConverters = new System.Windows.Forms.TabPage();
			this.lblVisibleConverters = new System.Windows.Forms.Label();
			this.btnDown = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lblDatums = new System.Windows.Forms.Label();
			this.lblConverters = new System.Windows.Forms.Label();
			this.lbDatums = new System.Windows.Forms.ListBox();
			this.lbConverters = new System.Windows.Forms.ListBox();
			this.lbVisibleConverters = new System.Windows.Forms.ListBox();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.gbBrowser = new System.Windows.Forms.GroupBox();
			this.tbBrowserPath = new System.Windows.Forms.TextBox();
			this.cbBrowser = new System.Windows.Forms.ComboBox();
			this.lblBrowserDesc = new System.Windows.Forms.Label();
			this.tpConverterSpecific = new System.Windows.Forms.TabPage();
			this.pnlConverterSpecific = new System.Windows.Forms.FlowLayoutPanel();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.tcSettings.SuspendLayout();
			this.tpConverters.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.gbBrowser.SuspendLayout();
			this.tpConverterSpecific.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tcSettings
			// 
			this.tcSettings.Controls.Add(this.tpConverters);
			this.tcSettings.Controls.Add(this.tpGeneral);
			this.tcSettings.Controls.Add(this.tpConverterSpecific);
			resources.ApplyResources(this.tcSettings, "tcSettings");
			this.tcSettings.Name = "tcSettings";
			this.tcSettings.SelectedIndex = 0;
			// 
			// tpConverters
			// 
			this.tpConverters.Controls.Add(this.lblVisibleConverters);
			this.tpConverters.Controls.Add(this.btnDown);
			this.tpConverters.Controls.Add(this.btnUp);
			this.tpConverters.Controls.Add(this.btnRemove);
			this.tpConverters.Controls.Add(this.btnAdd);
			this.tpConverters.Controls.Add(this.lblDatums);
			this.tpConverters.Controls.Add(this.lblConverters);
			this.tpConverters.Controls.Add(this.lbDatums);
			this.tpConverters.Controls.Add(this.lbConverters);
			this.tpConverters.Controls.Add(this.lbVisibleConverters);
			resources.ApplyResources(this.tpConverters, "tpConverters");
			this.tpConverters.Name = "tpConverters";
			this.tpConverters.UseVisualStyleBackColor = true;
			// 
			// lblVisibleConverters
			// 
			resources.ApplyResources(this.lblVisibleConverters, "lblVisibleConverters");
			this.lblVisibleConverters.Name = "lblVisibleConverters";
			// 
			// btnDown
			// 
			resources.ApplyResources(this.btnDown, "btnDown");
			this.btnDown.Name = "btnDown";
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnUp
			// 
			resources.ApplyResources(this.btnUp, "btnUp");
			this.btnUp.Name = "btnUp";
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnRemove
			// 
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// lblDatums
			// 
			resources.ApplyResources(this.lblDatums, "lblDatums");
			this.lblDatums.Name = "lblDatums";
			// 
			// lblConverters
			// 
			resources.ApplyResources(this.lblConverters, "lblConverters");
			this.lblConverters.Name = "lblConverters";
			// 
			// lbDatums
			// 
			resources.ApplyResources(this.lbDatums, "lbDatums");
			this.lbDatums.DisplayMember = "Name";
			this.lbDatums.FormattingEnabled = true;
			this.lbDatums.Name = "lbDatums";
			this.lbDatums.SelectedIndexChanged += new System.EventHandler(this.lbConverters_SelectedIndexChanged);
			// 
			// lbConverters
			// 
			resources.ApplyResources(this.lbConverters, "lbConverters");
			this.lbConverters.DisplayMember = "Name";
			this.lbConverters.FormattingEnabled = true;
			this.lbConverters.Name = "lbConverters";
			this.lbConverters.SelectedIndexChanged += new System.EventHandler(this.lbConverters_SelectedIndexChanged);
			// 
			// lbVisibleConverters
			// 
			resources.ApplyResources(this.lbVisibleConverters, "lbVisibleConverters");
			this.lbVisibleConverters.FormattingEnabled = true;
			this.lbVisibleConverters.Name = "lbVisibleConverters";
			this.lbVisibleConverters.SelectedIndexChanged += new System.EventHandler(this.lbVisibleConverters_SelectedIndexChanged);
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.Add(this.gbBrowser);
			resources.ApplyResources(this.tpGeneral, "tpGeneral");
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.UseVisualStyleBackColor = true;
			// 
			// gbBrowser
			// 
			resources.ApplyResources(this.gbBrowser, "gbBrowser");
			this.gbBrowser.Controls.Add(this.tbBrowserPath);
			this.gbBrowser.Controls.Add(this.cbBrowser);
			this.gbBrowser.Controls.Add(this.lblBrowserDesc);
			this.gbBrowser.Name = "gbBrowser";
			this.gbBrowser.TabStop = false;
			// 
			// tbBrowserPath
			// 
			resources.ApplyResources(this.tbBrowserPath, "tbBrowserPath");
			this.tbBrowserPath.Name = "tbBrowserPath";
			// 
			// cbBrowser
			// 
			resources.ApplyResources(this.cbBrowser, "cbBrowser");
			this.cbBrowser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBrowser.FormattingEnabled = true;
			this.cbBrowser.Name = "cbBrowser";
			this.cbBrowser.SelectedIndexChanged += new System.EventHandler(this.cbBrowser_SelectedIndexChanged);
			// 
			// lblBrowserDesc
			// 
			resources.ApplyResources(this.lblBrowserDesc, "lblBrowserDesc");
			this.lblBrowserDesc.Name = "lblBrowserDesc";
			// 
			// tpConverterSpecific
			// 
			this.tpConverterSpecific.Controls.Add(this.pnlConverterSpecific);
			resources.ApplyResources(this.tpConverterSpecific, "tpConverterSpecific");
			this.tpConverterSpecific.Name = "tpConverterSpecific";
			this.tpConverterSpecific.UseVisualStyleBackColor = true;
			// 
			// pnlConverterSpecific
			// 
			resources.ApplyResources(this.pnlConverterSpecific, "pnlConverterSpecific");
			this.pnlConverterSpecific.Name = "pnlConverterSpecific";
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnOK);
			this.pnlButtons.Controls.Add(this.btnCancel);
			resources.ApplyResources(this.pnlButtons, "pnlButtons");
			this.pnlButtons.Name = "pnlButtons";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// SettingsForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tcSettings);
			this.Controls.Add(this.pnlButtons);
			this.Name = "SettingsForm";
			this.tcSettings.ResumeLayout(false);
			this.tpConverters.ResumeLayout(false);
			this.tpConverters.PerformLayout();
			this.tpGeneral.ResumeLayout(false);
			this.gbBrowser.ResumeLayout(false);
			this.gbBrowser.PerformLayout();
			this.tpConverterSpecific.ResumeLayout(false);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TabControl tcSettings;
		private System.Windows.Forms.TabPage tpConverters;
		private System.Windows.Forms.Label lblVisibleConverters;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Label lblDatums;
		private System.Windows.Forms.Label lblConverters;
		private System.Windows.Forms.ListBox lbDatums;
		private System.Windows.Forms.ListBox lbConverters;
		private System.Windows.Forms.ListBox lbVisibleConverters;
		private System.Windows.Forms.TabPage tpGeneral;
		private System.Windows.Forms.TabPage tpConverterSpecific;
		private System.Windows.Forms.GroupBox gbBrowser;
		private System.Windows.Forms.TextBox tbBrowserPath;
		private System.Windows.Forms.ComboBox cbBrowser;
		private System.Windows.Forms.Label lblBrowserDesc;
		private Panel pnlButtons;
		private Button btnOK;
		private Button btnCancel;
		private FlowLayoutPanel pnlConverterSpecific;
		private ToolTip toolTip;
	}
}
