/*
 * A Windows Forms dialog that gives an existing folder a custom icon by writing a desktop.ini file
 * into it, and removes that file again on request. The Create button parses the icon index, then
 * passes the text box and check box values to CreateIconedFolder. That method writes a
 * [.ShellClassInfo] section, hides the file and marks the folder System. The Undo button deletes
 * desktop.ini but still sets the folder's System attribute. Each action reports true or false in a
 * message box, and file errors are caught and returned as false rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CreateIconedFolder
{
	/// <summary>
	/// Keeps no state beyond its controls; each handler reads the current field values at click
	/// time.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		
		#region Fields
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCreate;
		private System.Windows.Forms.Label lblFolder;
		private System.Windows.Forms.Label lblIconFile;
		private System.Windows.Forms.Label lblIconIndex;
		private System.Windows.Forms.Label lblInfoTip;
		private System.Windows.Forms.TextBox txtFolder;
		private System.Windows.Forms.TextBox txtIconFile;
		private System.Windows.Forms.TextBox txtIconIndex;
		private System.Windows.Forms.TextBox txtInfoTip;
		private System.Windows.Forms.FolderBrowserDialog fbd;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.CheckBox chkConfirmDelete;
		private System.Windows.Forms.CheckBox chkPreventSharing;
		private System.Windows.Forms.Button cmdUndo;
		
		#endregion
		
		#region Methods
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCreate = new System.Windows.Forms.Button();
			this.lblFolder = new System.Windows.Forms.Label();
			this.lblIconFile = new System.Windows.Forms.Label();
			this.lblIconIndex = new System.Windows.Forms.Label();
			this.lblInfoTip = new System.Windows.Forms.Label();
			this.txtFolder = new System.Windows.Forms.TextBox();
			this.txtIconFile = new System.Windows.Forms.TextBox();
			this.txtIconIndex = new System.Windows.Forms.TextBox();
			this.txtInfoTip = new System.Windows.Forms.TextBox();
			this.fbd = new System.Windows.Forms.FolderBrowserDialog();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.chkConfirmDelete = new System.Windows.Forms.CheckBox();
			this.chkPreventSharing = new System.Windows.Forms.CheckBox();
			this.cmdUndo = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnCreate
			// 
			this.btnCreate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnCreate.Location = new System.Drawing.Point(348, 6);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(75, 23);
			this.btnCreate.TabIndex = 11;
			this.btnCreate.Text = "&Create";
			this.btnCreate.UseVisualStyleBackColor = true;
			this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// lblFolder
			// 
			this.lblFolder.AutoSize = true;
			this.lblFolder.Location = new System.Drawing.Point(12, 9);
			this.lblFolder.Name = "lblFolder";
			this.lblFolder.Size = new System.Drawing.Size(36, 13);
			this.lblFolder.TabIndex = 0;
			this.lblFolder.Text = "&Folder";
			// 
			// lblIconFile
			// 
			this.lblIconFile.AutoSize = true;
			this.lblIconFile.Location = new System.Drawing.Point(12, 35);
			this.lblIconFile.Name = "lblIconFile";
			this.lblIconFile.Size = new System.Drawing.Size(47, 13);
			this.lblIconFile.TabIndex = 3;
			this.lblIconFile.Text = "Icon &File";
			// 
			// lblIconIndex
			// 
			this.lblIconIndex.AutoSize = true;
			this.lblIconIndex.Location = new System.Drawing.Point(12, 61);
			this.lblIconIndex.Name = "lblIconIndex";
			this.lblIconIndex.Size = new System.Drawing.Size(57, 13);
			this.lblIconIndex.TabIndex = 5;
			this.lblIconIndex.Text = "&Icon Index";
			// 
			// lblInfoTip
			// 
			this.lblInfoTip.AutoSize = true;
			this.lblInfoTip.Location = new System.Drawing.Point(12, 87);
			this.lblInfoTip.Name = "lblInfoTip";
			this.lblInfoTip.Size = new System.Drawing.Size(43, 13);
			this.lblInfoTip.TabIndex = 7;
			this.lblInfoTip.Text = "Info &Tip";
			// 
			// txtFolder
			// 
			this.txtFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtFolder.Location = new System.Drawing.Point(107, 6);
			this.txtFolder.Name = "txtFolder";
			this.txtFolder.Size = new System.Drawing.Size(200, 20);
			this.txtFolder.TabIndex = 1;
			// 
			// txtIconFile
			// 
			this.txtIconFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtIconFile.Location = new System.Drawing.Point(107, 32);
			this.txtIconFile.Name = "txtIconFile";
			this.txtIconFile.Size = new System.Drawing.Size(200, 20);
			this.txtIconFile.TabIndex = 4;
			this.txtIconFile.Text = "folder.ico";
			// 
			// txtIconIndex
			// 
			this.txtIconIndex.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtIconIndex.Location = new System.Drawing.Point(107, 58);
			this.txtIconIndex.Name = "txtIconIndex";
			this.txtIconIndex.Size = new System.Drawing.Size(200, 20);
			this.txtIconIndex.TabIndex = 6;
			this.txtIconIndex.Text = "0";
			// 
			// txtInfoTip
			// 
			this.txtInfoTip.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtInfoTip.Location = new System.Drawing.Point(107, 84);
			this.txtInfoTip.Name = "txtInfoTip";
			this.txtInfoTip.Size = new System.Drawing.Size(200, 20);
			this.txtInfoTip.TabIndex = 8;
			// 
			// fbd
			// 
			this.fbd.Description = "Folder to create an Icon for.";
			// 
			// btnBrowse
			// 
			this.btnBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnBrowse.Location = new System.Drawing.Point(313, 6);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(29, 23);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// chkConfirmDelete
			// 
			this.chkConfirmDelete.AutoSize = true;
			this.chkConfirmDelete.Checked = true;
			this.chkConfirmDelete.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkConfirmDelete.Location = new System.Drawing.Point(107, 139);
			this.chkConfirmDelete.Name = "chkConfirmDelete";
			this.chkConfirmDelete.Size = new System.Drawing.Size(95, 17);
			this.chkConfirmDelete.TabIndex = 10;
			this.chkConfirmDelete.Text = "Confirm &Delete";
			this.chkConfirmDelete.UseVisualStyleBackColor = true;
			// 
			// chkPreventSharing
			// 
			this.chkPreventSharing.AutoSize = true;
			this.chkPreventSharing.Location = new System.Drawing.Point(107, 113);
			this.chkPreventSharing.Name = "chkPreventSharing";
			this.chkPreventSharing.Size = new System.Drawing.Size(102, 17);
			this.chkPreventSharing.TabIndex = 9;
			this.chkPreventSharing.Text = "&Prevent Sharing";
			this.chkPreventSharing.UseVisualStyleBackColor = true;
			// 
			// cmdUndo
			// 
			this.cmdUndo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cmdUndo.Location = new System.Drawing.Point(348, 35);
			this.cmdUndo.Name = "cmdUndo";
			this.cmdUndo.Size = new System.Drawing.Size(75, 23);
			this.cmdUndo.TabIndex = 12;
			this.cmdUndo.Text = "&Undo";
			this.cmdUndo.UseVisualStyleBackColor = true;
			this.cmdUndo.Click += new System.EventHandler(this.cmdUndo_Click);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(435, 161);
			this.Controls.Add(this.cmdUndo);
			this.Controls.Add(this.chkPreventSharing);
			this.Controls.Add(this.chkConfirmDelete);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.txtInfoTip);
			this.Controls.Add(this.txtIconIndex);
			this.Controls.Add(this.txtIconFile);
			this.Controls.Add(this.txtFolder);
			this.Controls.Add(this.lblInfoTip);
			this.Controls.Add(this.lblIconIndex);
			this.Controls.Add(this.lblIconFile);
			this.Controls.Add(this.lblFolder);
			this.Controls.Add(this.btnCreate);
			this.MinimumSize = new System.Drawing.Size(443, 195);
			this.Name = "frmMain";
			this.Text = "Create Iconed Folder";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		
		#endregion
		
		#region Constructor
		
		public frmMain()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		#endregion
		
		//
		// For the work of creating the Iconed Folder, see:
		// https://msdn.microsoft.com/library/windows/desktop/cc144067(v=vs.85).aspx
		#region Private Methods
		
		private bool CreateIconedFolder(string folderName, string iconFile)
		{
			// Uses icon index 0, an empty info tip, sharing allowed and delete confirmation on.
			return this.CreateIconedFolder(folderName, iconFile, 0, "", false, true);
		}
		
		/// <summary>
		/// Returns false without writing anything if the folder does not exist, and false if any
		/// file or attribute step throws.
		/// </summary>
		private bool CreateIconedFolder(string folderName, string iconFile, int iconIndex, string infoTip, bool preventSharing, bool confirmDelete)
		{
			const string iniFile = "desktop.ini";
			
			// Check folder existence
			if (!Directory.Exists(folderName)) return false;
			
			// Create the desktop.ini file and set attributes.
			try
			{				
				DirectoryInfo diTarget = new DirectoryInfo(folderName);
				// For "C:\Photos" this gives "C:\Photos\desktop.ini"; an existing Hidden or
				// ReadOnly file there is reset to Normal first so the writer can overwrite it.
				string targetINIfile = Path.Combine(folderName, iniFile);  

				// Clear the attributes of an existing desktop.ini so that it can be overwritten.
				if (File.Exists(targetINIfile)) File.SetAttributes(targetINIfile, FileAttributes.Normal);
				
				// Write desktop.ini contents.
				using (StreamWriter sw = new StreamWriter(targetINIfile))
				{
					sw.WriteLine("[.ShellClassInfo]");
					// Booleans are written as 1 or 0, so confirmDelete true gives
					// "ConfirmFileOp=1".
					sw.WriteLine("ConfirmFileOp={0}", confirmDelete ? 1 : 0);
					sw.WriteLine("NoSharing={0}", preventSharing ? 1 : 0);
					sw.WriteLine("IconFile={0}", iconFile);
					sw.WriteLine("IconIndex={0}", iconIndex);
					// An empty info tip still writes an "InfoTip=" line.
					sw.WriteLine("InfoTip={0}", infoTip);
					sw.Close();
				}

				// Hide the file and set folder attributes
				diTarget.Attributes |= FileAttributes.System;
				// Hidden is combined with the file's current attributes after the writer is
				// disposed, so it is not lost when the file is rewritten.
				File.SetAttributes(targetINIfile, File.GetAttributes(targetINIfile) | FileAttributes.Hidden);
			}
			catch
			{
				// Operation failed. Return false.
				return false;
			}
			
			// Operation succeeded. Return true.
			return true;
		}
		
		private bool UndoIconedFolder(string folderName)
		{
			const string iniFile = "desktop.ini";
			
			// Check folder existence
			if (!Directory.Exists(folderName)) return false;
			
			// Delete the desktop.ini file and set attributes.
			try
			{				
				DirectoryInfo diTarget = new DirectoryInfo(folderName);
				// A folder without desktop.ini is not an error, so Undo returns true for any
				// existing folder whose attribute update succeeds.
				FileInfo fi = new FileInfo(Path.Combine(folderName, iniFile));

				if(fi.Exists)
				{
					fi.Delete();
				}

				// Set folder attributes
				diTarget.Attributes |= FileAttributes.System;
			}
			catch
			{
				// Operation failed. Return false.
				return false;
			}
			
			// Operation succeeded. Return true.
			return true;
		}
		
		#endregion
		
		#region Events
		
		
		
		void btnCreate_Click(object sender, EventArgs e)
		{
			// Create the Iconed Folder.
			int iconIndex;
			// The && short-circuits, so an index that does not parse, such as "abc" or an empty
			// box, gives false without touching the disk; a negative value such as "-3" parses and
			// is written unchanged.
			bool success = int.TryParse(txtIconIndex.Text, out iconIndex) && 
			               this.CreateIconedFolder(txtFolder.Text, 
			                                       txtIconFile.Text, 
			                                       iconIndex, 
			                                       txtInfoTip.Text, 
			                                       chkPreventSharing.Checked, 
			                                       chkConfirmDelete.Checked);
			
			// Display the result.
			string message = string.Format("The result of CreateIconedFolder was {0}.", success);
			
			if (success)
				MessageBox.Show(message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			else
				MessageBox.Show(message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		
		void btnBrowse_Click(object sender, EventArgs e)
		{
			// Starts the dialog at the typed path when there is one; cancelling leaves the text
			// box as it was.
			if (!string.IsNullOrEmpty(txtFolder.Text))
				fbd.SelectedPath = txtFolder.Text;
			
			if (fbd.ShowDialog() == DialogResult.OK)
			   txtFolder.Text = fbd.SelectedPath;
		}
		/// <summary>
		/// Only the folder text box is read here; the icon and option fields play no part in
		/// undoing.
		/// </summary>
		void cmdUndo_Click(object sender, EventArgs e)
		{
			// Undo the Iconed Folder.
			bool success = this.UndoIconedFolder(txtFolder.Text);
			
			// Display the result.
			string message = string.Format("The result of CreateIconedFolder was {0}.", success);
			
			if (success)
				MessageBox.Show(message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			else
				MessageBox.Show(message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		#endregion
		

	}
}
