namespace NcsDummy
{
	partial class MainForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelNcsExpertPath = new System.Windows.Forms.Label();
			this.textBoxNcsExpertPath = new System.Windows.Forms.TextBox();
			this.buttonNcsExpertPath = new System.Windows.Forms.Button();
			this.labelChassis = new System.Windows.Forms.Label();
			this.comboBoxChassis = new System.Windows.Forms.ComboBox();
			this.labelModule = new System.Windows.Forms.Label();
			this.comboBoxModule = new System.Windows.Forms.ComboBox();
			this.labelTraceFile = new System.Windows.Forms.Label();
			this.textBoxTraceFile = new System.Windows.Forms.TextBox();
			this.buttonTraceFile = new System.Windows.Forms.Button();
			this.labelTraceFile2 = new System.Windows.Forms.Label();
			this.textBoxTraceFile2 = new System.Windows.Forms.TextBox();
			this.buttonTraceFile2 = new System.Windows.Forms.Button();
			this.labelOutput = new System.Windows.Forms.Label();
			this.comboBoxOutput = new System.Windows.Forms.ComboBox();
			this.labelSorting = new System.Windows.Forms.Label();
			this.comboBoxSorting = new System.Windows.Forms.ComboBox();
			this.checkBoxExportTranslations = new System.Windows.Forms.CheckBox();
			this.checkBoxExportHexCodes = new System.Windows.Forms.CheckBox();
			this.checkBoxExportEcuData = new System.Windows.Forms.CheckBox();
			this.buttonExport = new System.Windows.Forms.Button();
			this.listViewLog = new System.Windows.Forms.ListView();
			this.columnHeaderLog = new System.Windows.Forms.ColumnHeader();
			this.imageListLog = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// labelNcsExpertPath
			// 
			this.labelNcsExpertPath.Location = new System.Drawing.Point(12, 15);
			this.labelNcsExpertPath.Size = new System.Drawing.Size(150, 20);
			this.labelNcsExpertPath.Text = "NCS Expert DATEN path";
			this.labelNcsExpertPath.Name = "labelNcsExpertPath";
			this.labelNcsExpertPath.TabIndex = 0;
			// 
			// textBoxNcsExpertPath
			// 
			this.textBoxNcsExpertPath.Location = new System.Drawing.Point(168, 12);
			this.textBoxNcsExpertPath.Size = new System.Drawing.Size(420, 20);
			this.textBoxNcsExpertPath.Validated += new System.EventHandler(this.textBoxNcsExpertPath_Validated);
			this.textBoxNcsExpertPath.Name = "textBoxNcsExpertPath";
			this.textBoxNcsExpertPath.TabIndex = 1;
			// 
			// buttonNcsExpertPath
			// 
			this.buttonNcsExpertPath.Location = new System.Drawing.Point(594, 10);
			this.buttonNcsExpertPath.Size = new System.Drawing.Size(30, 23);
			this.buttonNcsExpertPath.Text = "...";
			this.buttonNcsExpertPath.Click += new System.EventHandler(this.buttonNcsExpertPath_Click);
			this.buttonNcsExpertPath.Name = "buttonNcsExpertPath";
			this.buttonNcsExpertPath.TabIndex = 2;
			// 
			// labelChassis
			// 
			this.labelChassis.Location = new System.Drawing.Point(12, 42);
			this.labelChassis.Size = new System.Drawing.Size(150, 20);
			this.labelChassis.Text = "Chassis";
			this.labelChassis.Name = "labelChassis";
			this.labelChassis.TabIndex = 3;
			// 
			// comboBoxChassis
			// 
			this.comboBoxChassis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxChassis.Location = new System.Drawing.Point(168, 39);
			this.comboBoxChassis.Size = new System.Drawing.Size(120, 21);
			this.comboBoxChassis.SelectedIndexChanged += new System.EventHandler(this.comboBoxChassis_SelectedIndexChanged);
			this.comboBoxChassis.Name = "comboBoxChassis";
			this.comboBoxChassis.TabIndex = 4;
			// 
			// labelModule
			// 
			this.labelModule.Location = new System.Drawing.Point(300, 42);
			this.labelModule.Size = new System.Drawing.Size(60, 20);
			this.labelModule.Text = "Module";
			this.labelModule.Name = "labelModule";
			this.labelModule.TabIndex = 5;
			// 
			// comboBoxModule
			// 
			this.comboBoxModule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxModule.Location = new System.Drawing.Point(366, 39);
			this.comboBoxModule.Size = new System.Drawing.Size(222, 21);
			this.comboBoxModule.Name = "comboBoxModule";
			this.comboBoxModule.TabIndex = 6;
			// 
			// labelTraceFile
			// 
			this.labelTraceFile.Location = new System.Drawing.Point(12, 69);
			this.labelTraceFile.Size = new System.Drawing.Size(150, 20);
			this.labelTraceFile.Text = "Trace file";
			this.labelTraceFile.Name = "labelTraceFile";
			this.labelTraceFile.TabIndex = 7;
			// 
			// textBoxTraceFile
			// 
			this.textBoxTraceFile.Location = new System.Drawing.Point(168, 66);
			this.textBoxTraceFile.Size = new System.Drawing.Size(420, 20);
			this.textBoxTraceFile.Name = "textBoxTraceFile";
			this.textBoxTraceFile.TabIndex = 8;
			// 
			// buttonTraceFile
			// 
			this.buttonTraceFile.Location = new System.Drawing.Point(594, 64);
			this.buttonTraceFile.Size = new System.Drawing.Size(30, 23);
			this.buttonTraceFile.Text = "...";
			this.buttonTraceFile.Click += new System.EventHandler(this.buttonTraceFile_Click);
			this.buttonTraceFile.Name = "buttonTraceFile";
			this.buttonTraceFile.TabIndex = 9;
			// 
			// labelTraceFile2
			// 
			this.labelTraceFile2.Location = new System.Drawing.Point(12, 96);
			this.labelTraceFile2.Size = new System.Drawing.Size(150, 20);
			this.labelTraceFile2.Text = "Trace file 2";
			this.labelTraceFile2.Name = "labelTraceFile2";
			this.labelTraceFile2.TabIndex = 10;
			// 
			// textBoxTraceFile2
			// 
			this.textBoxTraceFile2.Location = new System.Drawing.Point(168, 93);
			this.textBoxTraceFile2.Size = new System.Drawing.Size(420, 20);
			this.textBoxTraceFile2.Name = "textBoxTraceFile2";
			this.textBoxTraceFile2.TabIndex = 11;
			// 
			// buttonTraceFile2
			// 
			this.buttonTraceFile2.Location = new System.Drawing.Point(594, 91);
			this.buttonTraceFile2.Size = new System.Drawing.Size(30, 23);
			this.buttonTraceFile2.Text = "...";
			this.buttonTraceFile2.Click += new System.EventHandler(this.buttonTraceFile2_Click);
			this.buttonTraceFile2.Name = "buttonTraceFile2";
			this.buttonTraceFile2.TabIndex = 12;
			// 
			// labelOutput
			// 
			this.labelOutput.Location = new System.Drawing.Point(12, 123);
			this.labelOutput.Size = new System.Drawing.Size(150, 20);
			this.labelOutput.Text = "Output";
			this.labelOutput.Name = "labelOutput";
			this.labelOutput.TabIndex = 13;
			// 
			// comboBoxOutput
			// 
			this.comboBoxOutput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxOutput.Location = new System.Drawing.Point(168, 120);
			this.comboBoxOutput.Size = new System.Drawing.Size(160, 21);
			this.comboBoxOutput.Name = "comboBoxOutput";
			this.comboBoxOutput.TabIndex = 14;
			// 
			// labelSorting
			// 
			this.labelSorting.Location = new System.Drawing.Point(340, 123);
			this.labelSorting.Size = new System.Drawing.Size(60, 20);
			this.labelSorting.Text = "Sorting";
			this.labelSorting.Name = "labelSorting";
			this.labelSorting.TabIndex = 15;
			// 
			// comboBoxSorting
			// 
			this.comboBoxSorting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSorting.Location = new System.Drawing.Point(406, 120);
			this.comboBoxSorting.Size = new System.Drawing.Size(100, 21);
			this.comboBoxSorting.Name = "comboBoxSorting";
			this.comboBoxSorting.TabIndex = 16;
			// 
			// checkBoxExportTranslations
			// 
			this.checkBoxExportTranslations.Location = new System.Drawing.Point(168, 147);
			this.checkBoxExportTranslations.Size = new System.Drawing.Size(140, 20);
			this.checkBoxExportTranslations.Text = "Export translations";
			this.checkBoxExportTranslations.Name = "checkBoxExportTranslations";
			this.checkBoxExportTranslations.TabIndex = 17;
			// 
			// checkBoxExportHexCodes
			// 
			this.checkBoxExportHexCodes.Location = new System.Drawing.Point(314, 147);
			this.checkBoxExportHexCodes.Size = new System.Drawing.Size(130, 20);
			this.checkBoxExportHexCodes.Text = "Export hex codes";
			this.checkBoxExportHexCodes.Name = "checkBoxExportHexCodes";
			this.checkBoxExportHexCodes.TabIndex = 18;
			// 
			// checkBoxExportEcuData
			// 
			this.checkBoxExportEcuData.Location = new System.Drawing.Point(450, 147);
			this.checkBoxExportEcuData.Size = new System.Drawing.Size(130, 20);
			this.checkBoxExportEcuData.Text = "Export ECU data";
			this.checkBoxExportEcuData.Name = "checkBoxExportEcuData";
			this.checkBoxExportEcuData.TabIndex = 19;
			// 
			// buttonExport
			// 
			this.buttonExport.Location = new System.Drawing.Point(549, 173);
			this.buttonExport.Size = new System.Drawing.Size(75, 23);
			this.buttonExport.Text = "Export";
			this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.TabIndex = 20;
			// 
			// listViewLog
			// 
			this.listViewLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeaderLog });
			this.listViewLog.FullRowSelect = true;
			this.listViewLog.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewLog.Location = new System.Drawing.Point(12, 202);
			this.listViewLog.MultiSelect = false;
			this.listViewLog.Size = new System.Drawing.Size(612, 200);
			this.listViewLog.SmallImageList = this.imageListLog;
			this.listViewLog.View = System.Windows.Forms.View.Details;
			this.listViewLog.DoubleClick += new System.EventHandler(this.listViewLog_DoubleClick);
			this.listViewLog.Name = "listViewLog";
			this.listViewLog.TabIndex = 21;
			// 
			// columnHeaderLog
			// 
			this.columnHeaderLog.Width = 590;
			// 
			// imageListLog
			// 
			this.imageListLog.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListLog.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(636, 414);
			this.Controls.Add(this.labelNcsExpertPath);
			this.Controls.Add(this.textBoxNcsExpertPath);
			this.Controls.Add(this.buttonNcsExpertPath);
			this.Controls.Add(this.labelChassis);
			this.Controls.Add(this.comboBoxChassis);
			this.Controls.Add(this.labelModule);
			this.Controls.Add(this.comboBoxModule);
			this.Controls.Add(this.labelTraceFile);
			this.Controls.Add(this.textBoxTraceFile);
			this.Controls.Add(this.buttonTraceFile);
			this.Controls.Add(this.labelTraceFile2);
			this.Controls.Add(this.textBoxTraceFile2);
			this.Controls.Add(this.buttonTraceFile2);
			this.Controls.Add(this.labelOutput);
			this.Controls.Add(this.comboBoxOutput);
			this.Controls.Add(this.labelSorting);
			this.Controls.Add(this.comboBoxSorting);
			this.Controls.Add(this.checkBoxExportTranslations);
			this.Controls.Add(this.checkBoxExportHexCodes);
			this.Controls.Add(this.checkBoxExportEcuData);
			this.Controls.Add(this.buttonExport);
			this.Controls.Add(this.listViewLog);
			this.Name = "MainForm";
			this.Text = "NCS Dummy";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		internal System.Windows.Forms.Label labelNcsExpertPath;
		internal System.Windows.Forms.TextBox textBoxNcsExpertPath;
		internal System.Windows.Forms.Button buttonNcsExpertPath;
		internal System.Windows.Forms.Label labelChassis;
		internal System.Windows.Forms.ComboBox comboBoxChassis;
		internal System.Windows.Forms.Label labelModule;
		internal System.Windows.Forms.ComboBox comboBoxModule;
		internal System.Windows.Forms.Label labelTraceFile;
		internal System.Windows.Forms.TextBox textBoxTraceFile;
		internal System.Windows.Forms.Button buttonTraceFile;
		internal System.Windows.Forms.Label labelTraceFile2;
		internal System.Windows.Forms.TextBox textBoxTraceFile2;
		internal System.Windows.Forms.Button buttonTraceFile2;
		internal System.Windows.Forms.Label labelOutput;
		internal System.Windows.Forms.ComboBox comboBoxOutput;
		internal System.Windows.Forms.Label labelSorting;
		internal System.Windows.Forms.ComboBox comboBoxSorting;
		internal System.Windows.Forms.CheckBox checkBoxExportTranslations;
		internal System.Windows.Forms.CheckBox checkBoxExportHexCodes;
		internal System.Windows.Forms.CheckBox checkBoxExportEcuData;
		internal System.Windows.Forms.Button buttonExport;
		internal System.Windows.Forms.ListView listViewLog;
		internal System.Windows.Forms.ColumnHeader columnHeaderLog;
		internal System.Windows.Forms.ImageList imageListLog;
	}
}
