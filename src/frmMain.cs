/*
 * The main window: the connection to the SQL Server database (server, database, Windows or SQL
 * Server security), a Test button that says whether that connection opens, the generation options,
 * and a Generate button that runs Generator.Generate behind the progress window and says where the
 * files were written.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace GenBLLayer
{
	public class frmMain : Form
	{
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.TextBox txtServer;
		private System.Windows.Forms.Label lblDatabase;
		private System.Windows.Forms.TextBox txtDatabase;
		private System.Windows.Forms.RadioButton rdoWindows;
		private System.Windows.Forms.RadioButton rdoSqlServer;
		private System.Windows.Forms.Label lblUserId;
		private System.Windows.Forms.TextBox txtUserId;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Button cmdTest;
		private System.Windows.Forms.Label lblNamespace;
		private System.Windows.Forms.TextBox txtNamespace;
		private System.Windows.Forms.Label lblPrefix;
		private System.Windows.Forms.TextBox txtPrefix;
		private System.Windows.Forms.Label lblGrantLogin;
		private System.Windows.Forms.TextBox txtGrantLogin;
		private System.Windows.Forms.Label lblCutPrefix;
		private System.Windows.Forms.NumericUpDown numCutPrefix;
		private System.Windows.Forms.CheckBox chkMultipleFiles;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.ComboBox cboType;
		private System.Windows.Forms.CheckBox chkMSsql;
		private System.Windows.Forms.CheckBox chkAjaxAtlas;
		private System.Windows.Forms.Label lblAuthor;
		private System.Windows.Forms.TextBox txtAuthor;
		private System.Windows.Forms.Button cmdGenerate;
		private System.ComponentModel.Container components = null;
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblServer = new System.Windows.Forms.Label();
			this.txtServer = new System.Windows.Forms.TextBox();
			this.lblDatabase = new System.Windows.Forms.Label();
			this.txtDatabase = new System.Windows.Forms.TextBox();
			this.rdoWindows = new System.Windows.Forms.RadioButton();
			this.rdoSqlServer = new System.Windows.Forms.RadioButton();
			this.lblUserId = new System.Windows.Forms.Label();
			this.txtUserId = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.cmdTest = new System.Windows.Forms.Button();
			this.lblNamespace = new System.Windows.Forms.Label();
			this.txtNamespace = new System.Windows.Forms.TextBox();
			this.lblPrefix = new System.Windows.Forms.Label();
			this.txtPrefix = new System.Windows.Forms.TextBox();
			this.lblGrantLogin = new System.Windows.Forms.Label();
			this.txtGrantLogin = new System.Windows.Forms.TextBox();
			this.lblCutPrefix = new System.Windows.Forms.Label();
			this.numCutPrefix = new System.Windows.Forms.NumericUpDown();
			this.chkMultipleFiles = new System.Windows.Forms.CheckBox();
			this.lblType = new System.Windows.Forms.Label();
			this.cboType = new System.Windows.Forms.ComboBox();
			this.chkMSsql = new System.Windows.Forms.CheckBox();
			this.chkAjaxAtlas = new System.Windows.Forms.CheckBox();
			this.lblAuthor = new System.Windows.Forms.Label();
			this.txtAuthor = new System.Windows.Forms.TextBox();
			this.cmdGenerate = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblServer
			// 
			this.lblServer.Location = new System.Drawing.Point(12, 15);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(130, 20);
			this.lblServer.TabIndex = 0;
			this.lblServer.Text = "Server:";
			// 
			// txtServer
			// 
			this.txtServer.Location = new System.Drawing.Point(150, 12);
			this.txtServer.Name = "txtServer";
			this.txtServer.Size = new System.Drawing.Size(220, 20);
			this.txtServer.TabIndex = 1;
			// 
			// lblDatabase
			// 
			this.lblDatabase.Location = new System.Drawing.Point(12, 42);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new System.Drawing.Size(130, 20);
			this.lblDatabase.TabIndex = 2;
			this.lblDatabase.Text = "Database:";
			// 
			// txtDatabase
			// 
			this.txtDatabase.Location = new System.Drawing.Point(150, 39);
			this.txtDatabase.Name = "txtDatabase";
			this.txtDatabase.Size = new System.Drawing.Size(220, 20);
			this.txtDatabase.TabIndex = 3;
			// 
			// rdoWindows
			// 
			this.rdoWindows.Location = new System.Drawing.Point(150, 66);
			this.rdoWindows.Name = "rdoWindows";
			this.rdoWindows.Size = new System.Drawing.Size(220, 20);
			this.rdoWindows.TabIndex = 4;
			this.rdoWindows.Checked = true;
			this.rdoWindows.Text = "Windows security";
			// 
			// rdoSqlServer
			// 
			this.rdoSqlServer.Location = new System.Drawing.Point(150, 93);
			this.rdoSqlServer.Name = "rdoSqlServer";
			this.rdoSqlServer.Size = new System.Drawing.Size(220, 20);
			this.rdoSqlServer.TabIndex = 5;
			this.rdoSqlServer.Text = "SQL Server security";
			this.rdoSqlServer.CheckedChanged += new System.EventHandler(this.rdoSqlServer_CheckedChanged);
			// 
			// lblUserId
			// 
			this.lblUserId.Location = new System.Drawing.Point(12, 123);
			this.lblUserId.Name = "lblUserId";
			this.lblUserId.Size = new System.Drawing.Size(130, 20);
			this.lblUserId.TabIndex = 6;
			this.lblUserId.Text = "User id:";
			// 
			// txtUserId
			// 
			this.txtUserId.Location = new System.Drawing.Point(150, 120);
			this.txtUserId.Name = "txtUserId";
			this.txtUserId.Size = new System.Drawing.Size(220, 20);
			this.txtUserId.TabIndex = 7;
			this.txtUserId.Enabled = false;
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(12, 150);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(130, 20);
			this.lblPassword.TabIndex = 8;
			this.lblPassword.Text = "Password:";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(150, 147);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Size = new System.Drawing.Size(220, 20);
			this.txtPassword.TabIndex = 9;
			this.txtPassword.Enabled = false;
			this.txtPassword.PasswordChar = '*';
			// 
			// cmdTest
			// 
			this.cmdTest.Location = new System.Drawing.Point(150, 174);
			this.cmdTest.Name = "cmdTest";
			this.cmdTest.Size = new System.Drawing.Size(220, 23);
			this.cmdTest.TabIndex = 10;
			this.cmdTest.Text = "Test connection";
			this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
			// 
			// lblNamespace
			// 
			this.lblNamespace.Location = new System.Drawing.Point(12, 204);
			this.lblNamespace.Name = "lblNamespace";
			this.lblNamespace.Size = new System.Drawing.Size(130, 20);
			this.lblNamespace.TabIndex = 11;
			this.lblNamespace.Text = "Namespace:";
			// 
			// txtNamespace
			// 
			this.txtNamespace.Location = new System.Drawing.Point(150, 201);
			this.txtNamespace.Name = "txtNamespace";
			this.txtNamespace.Size = new System.Drawing.Size(220, 20);
			this.txtNamespace.TabIndex = 12;
			this.txtNamespace.Text = "Library.Business";
			// 
			// lblPrefix
			// 
			this.lblPrefix.Location = new System.Drawing.Point(12, 231);
			this.lblPrefix.Name = "lblPrefix";
			this.lblPrefix.Size = new System.Drawing.Size(130, 20);
			this.lblPrefix.TabIndex = 13;
			this.lblPrefix.Text = "Procedure prefix:";
			// 
			// txtPrefix
			// 
			this.txtPrefix.Location = new System.Drawing.Point(150, 228);
			this.txtPrefix.Name = "txtPrefix";
			this.txtPrefix.Size = new System.Drawing.Size(220, 20);
			this.txtPrefix.TabIndex = 14;
			this.txtPrefix.Text = "st_";
			// 
			// lblGrantLogin
			// 
			this.lblGrantLogin.Location = new System.Drawing.Point(12, 258);
			this.lblGrantLogin.Name = "lblGrantLogin";
			this.lblGrantLogin.Size = new System.Drawing.Size(130, 20);
			this.lblGrantLogin.TabIndex = 15;
			this.lblGrantLogin.Text = "Grant login name:";
			// 
			// txtGrantLogin
			// 
			this.txtGrantLogin.Location = new System.Drawing.Point(150, 255);
			this.txtGrantLogin.Name = "txtGrantLogin";
			this.txtGrantLogin.Size = new System.Drawing.Size(220, 20);
			this.txtGrantLogin.TabIndex = 16;
			// 
			// lblCutPrefix
			// 
			this.lblCutPrefix.Location = new System.Drawing.Point(12, 285);
			this.lblCutPrefix.Name = "lblCutPrefix";
			this.lblCutPrefix.Size = new System.Drawing.Size(130, 20);
			this.lblCutPrefix.TabIndex = 17;
			this.lblCutPrefix.Text = "Cut prefix:";
			// 
			// numCutPrefix
			// 
			this.numCutPrefix.Location = new System.Drawing.Point(150, 282);
			this.numCutPrefix.Name = "numCutPrefix";
			this.numCutPrefix.Size = new System.Drawing.Size(220, 20);
			this.numCutPrefix.TabIndex = 18;
			this.numCutPrefix.Value = new decimal(new int[] {2, 0, 0, 0});
			// 
			// chkMultipleFiles
			// 
			this.chkMultipleFiles.Location = new System.Drawing.Point(150, 309);
			this.chkMultipleFiles.Name = "chkMultipleFiles";
			this.chkMultipleFiles.Size = new System.Drawing.Size(220, 20);
			this.chkMultipleFiles.TabIndex = 19;
			this.chkMultipleFiles.Text = "One file per procedure";
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(12, 339);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(130, 20);
			this.lblType.TabIndex = 20;
			this.lblType.Text = "Type:";
			// 
			// cboType
			// 
			this.cboType.Location = new System.Drawing.Point(150, 336);
			this.cboType.Name = "cboType";
			this.cboType.Size = new System.Drawing.Size(220, 20);
			this.cboType.TabIndex = 21;
			this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboType.Items.AddRange(new object[] {
            "1 - SQL scripts",
            "2 - C# classes",
            "3 - All"});
			// 
			// chkMSsql
			// 
			this.chkMSsql.Location = new System.Drawing.Point(150, 363);
			this.chkMSsql.Name = "chkMSsql";
			this.chkMSsql.Size = new System.Drawing.Size(220, 20);
			this.chkMSsql.TabIndex = 22;
			this.chkMSsql.Checked = true;
			this.chkMSsql.Text = "SQL Server stored procedures";
			// 
			// chkAjaxAtlas
			// 
			this.chkAjaxAtlas.Location = new System.Drawing.Point(150, 390);
			this.chkAjaxAtlas.Name = "chkAjaxAtlas";
			this.chkAjaxAtlas.Size = new System.Drawing.Size(220, 20);
			this.chkAjaxAtlas.TabIndex = 23;
			this.chkAjaxAtlas.Text = "AJAX Atlas";
			// 
			// lblAuthor
			// 
			this.lblAuthor.Location = new System.Drawing.Point(12, 420);
			this.lblAuthor.Name = "lblAuthor";
			this.lblAuthor.Size = new System.Drawing.Size(130, 20);
			this.lblAuthor.TabIndex = 24;
			this.lblAuthor.Text = "Author:";
			// 
			// txtAuthor
			// 
			this.txtAuthor.Location = new System.Drawing.Point(150, 417);
			this.txtAuthor.Name = "txtAuthor";
			this.txtAuthor.Size = new System.Drawing.Size(220, 20);
			this.txtAuthor.TabIndex = 25;
			// 
			// cmdGenerate
			// 
			this.cmdGenerate.Location = new System.Drawing.Point(150, 444);
			this.cmdGenerate.Name = "cmdGenerate";
			this.cmdGenerate.Size = new System.Drawing.Size(220, 23);
			this.cmdGenerate.TabIndex = 26;
			this.cmdGenerate.Text = "Generate";
			this.cmdGenerate.Click += new System.EventHandler(this.cmdGenerate_Click);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(384, 474);
			this.Controls.Add(this.lblServer);
			this.Controls.Add(this.txtServer);
			this.Controls.Add(this.lblDatabase);
			this.Controls.Add(this.txtDatabase);
			this.Controls.Add(this.rdoWindows);
			this.Controls.Add(this.rdoSqlServer);
			this.Controls.Add(this.lblUserId);
			this.Controls.Add(this.txtUserId);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.cmdTest);
			this.Controls.Add(this.lblNamespace);
			this.Controls.Add(this.txtNamespace);
			this.Controls.Add(this.lblPrefix);
			this.Controls.Add(this.txtPrefix);
			this.Controls.Add(this.lblGrantLogin);
			this.Controls.Add(this.txtGrantLogin);
			this.Controls.Add(this.lblCutPrefix);
			this.Controls.Add(this.numCutPrefix);
			this.Controls.Add(this.chkMultipleFiles);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.cboType);
			this.Controls.Add(this.chkMSsql);
			this.Controls.Add(this.chkAjaxAtlas);
			this.Controls.Add(this.lblAuthor);
			this.Controls.Add(this.txtAuthor);
			this.Controls.Add(this.cmdGenerate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "GenBLLayer";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public frmMain()
		{
			InitializeComponent();
			// Index 2 selects "3 - All"; GenerateFiles passes SelectedIndex + 1, so the generation
			// type defaults to 3.
			this.cboType.SelectedIndex = 2;
		}

		/// <summary>
		/// The configuration of the window's connection fields: the two-argument constructor for
		/// Windows security, the four-argument one for SQL Server security.
		/// </summary>
		internal DatabaseConfiguration CreateConfiguration()
		{
			// The two radio buttons share the form, so exactly one is checked; rdoWindows starts
			// checked, giving the two-argument configuration by default.
			if (rdoSqlServer.Checked)
				return new DatabaseConfiguration(txtServer.Text, txtDatabase.Text, txtUserId.Text, txtPassword.Text);
			return new DatabaseConfiguration(txtServer.Text, txtDatabase.Text);
		}

		/// <summary>
		/// What the Test button says.
		/// </summary>
		internal string TestConnectionMessage()
		{
			if (CreateConfiguration().TestConnection())
				return "The connection to " + txtDatabase.Text + " opened.";
			return "The connection to " + txtDatabase.Text + " could not be opened.";
		}

		/// <summary>
		/// Sets Utility's options from the window, runs Generate while the progress window shows,
		/// and returns what the Generate button says: the output folder, or the error.
		/// </summary>
		internal string GenerateFiles()
		{
			DatabaseConfiguration configuration = CreateConfiguration();
			// These static options are set before Generate runs, so the generators read this run's
			// values.
			Utility.strNameDB = txtDatabase.Text;
			Utility.MSsql = chkMSsql.Checked;
			Utility.ajaxAtlas = chkAjaxAtlas.Checked;
			Utility.strTenNguoiGen = txtAuthor.Text;
			frmProcessImage progress = new frmProcessImage();
			// The bar is reset and the window shown, then DoEvents lets it paint, because Generate
			// runs on this UI thread and blocks further painting until it returns.
			progress.progressBar1.Value = progress.progressBar1.Minimum;
			progress.Show();
			Application.DoEvents();
			try
			{
				// SelectedIndex 0 to 2 becomes type 1 to 3, matching the item labels. The cut
				// count drops that many leading characters of each table name in procedure names:
				// with cut 2 and prefix "st_", table "tbOrder" gives "st_Order_Insert".
				Generator.Generate(configuration.GetConnectionString(), txtGrantLogin.Text, txtPrefix.Text, chkMultipleFiles.Checked,
					txtNamespace.Text, (int)numCutPrefix.Value, cboType.SelectedIndex + 1);
				progress.progressBar1.Value = progress.progressBar1.Maximum;
				progress.Refresh();
				// The reported folder is the database name resolved against the current working
				// directory.
				return "The files were written to " + Path.GetFullPath(txtDatabase.Text);
			}
			catch (Exception ex)
			{
				// Any exception from Generate becomes the text of the message box instead of
				// leaving the click handler.
				return ex.Message;
			}
			finally
			{
				// This runs after the return value is built, on success and on error, so the
				// progress window never stays open.
				progress.Close();
			}
		}

		private void rdoSqlServer_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged also fires when rdoWindows is checked and this button clears, so the
			// credential boxes are disabled again.
			txtUserId.Enabled = rdoSqlServer.Checked;
			txtPassword.Enabled = rdoSqlServer.Checked;
		}

		private void cmdTest_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show(this, TestConnectionMessage(), this.Text);
		}

		private void cmdGenerate_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show(this, GenerateFiles(), this.Text);
		}
	}
}
