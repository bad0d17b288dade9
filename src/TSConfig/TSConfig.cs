/*
 * A Windows Forms utility that shows a Config object in a property grid and backs up or restores
 * the SQL Server database named by the connection string that Config decrypts from web.config.
 * Each button creates a new Config, builds a SqlConnection from its ConnectionString and runs
 * T-SQL in which the file path is a parameter and the database name is bracket-quoted. Restore
 * moves the database to single-user mode, restores it with REPLACE, then returns it to multi-user
 * mode, and it records which database it switched so the error path can try to reset it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using BeldeRen.Utils;


namespace TSConfig
{
	/// <summary>
	/// Summary description for TSConfig.
	/// </summary>
	public class TSConfig : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.Button buttonBackupDatabase;
		private System.Windows.Forms.Button buttonRestoreDatabase;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TSConfig()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Edits in the grid go through Config's setters, so a new ConnectionString is
			// encrypted and written back to web.config.
			propertyGrid1.SelectedObject =  new Config();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TSConfig));
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.buttonBackupDatabase = new System.Windows.Forms.Button();
			this.buttonRestoreDatabase = new System.Windows.Forms.Button();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point(8, 8);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(382, 168);
			this.propertyGrid1.TabIndex = 0;
			// 
			// buttonBackupDatabase
			// 
			this.buttonBackupDatabase.Location = new System.Drawing.Point(8, 183);
			this.buttonBackupDatabase.Name = "buttonBackupDatabase";
			this.buttonBackupDatabase.Size = new System.Drawing.Size(129, 23);
			this.buttonBackupDatabase.TabIndex = 1;
			this.buttonBackupDatabase.Text = "Backup Database";
			this.buttonBackupDatabase.UseVisualStyleBackColor = true;
			this.buttonBackupDatabase.Click += new System.EventHandler(this.buttonBackupDatabase_Click);
			// 
			// buttonRestoreDatabase
			// 
			this.buttonRestoreDatabase.Location = new System.Drawing.Point(8, 212);
			this.buttonRestoreDatabase.Name = "buttonRestoreDatabase";
			this.buttonRestoreDatabase.Size = new System.Drawing.Size(129, 23);
			this.buttonRestoreDatabase.TabIndex = 2;
			this.buttonRestoreDatabase.Text = "Restore Database";
			this.buttonRestoreDatabase.UseVisualStyleBackColor = true;
			this.buttonRestoreDatabase.Click += new System.EventHandler(this.buttonRestoreDatabase_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// TSConfig
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(390, 243);
			this.Controls.Add(this.buttonRestoreDatabase);
			this.Controls.Add(this.buttonBackupDatabase);
			this.Controls.Add(this.propertyGrid1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "TSConfig";
			this.Text = "elreNo Configuration Utility";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new TSConfig());
		}

		/// <summary>
		/// Identifiers cannot be passed as SQL parameters, so the name is bracketed and each
		/// closing bracket is doubled: a]b becomes [a]b]], and null becomes [].
		/// </summary>
		private static string QuoteName(string name)
		{
			return "[" + (name ?? "").Replace("]", "]]") + "]";
		}

		#region Backup Database
		private void buttonBackupDatabase_Click(object sender, System.EventArgs e)
		{
			Config conf = new Config();
			saveFileDialog1.Filter = "Backup files (*.bak)|*.bak|All files (*.*)|*.*";
			saveFileDialog1.FilterIndex = 0;
			saveFileDialog1.InitialDirectory = @"C:\Program Files\Almevia ValnoDor\NormeLin\Data\";
			saveFileDialog1.FileName =  string.Format("NormeLin_{0}.bak",Globals.TimeZoneOffSet.ToString("dd-MMM-yyy_HH-mm-ss"));
			saveFileDialog1.RestoreDirectory = true ;

			if(saveFileDialog1.ShowDialog() == DialogResult.OK) 
			{
				// open the file.
				string strFile = saveFileDialog1.FileName;
				SqlCommand cmd = new SqlCommand();
				SqlConnection conn = new SqlConnection(conf.ConnectionString);
				cmd.Connection = conn;
				try
				{
					// conn.Database is read before Open, so it comes from the database named in
					// the connection string.
					cmd.CommandText = string.Format(
						@"BACKUP DATABASE {0}
                        TO DISK = @file
                           WITH FORMAT,
                              MEDIANAME = 'elreNoBackup',
                              NAME = 'Full Backup of elreNo Database'
                        ",QuoteName(conn.Database));
					cmd.Parameters.AddWithValue("@file", strFile);
					cmd.Connection.Open();
					cmd.ExecuteNonQuery();
					cmd.Connection.Close();
					MessageBox.Show("Database backed up successfully");

				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
				finally
				{
					cmd.Dispose();
				}
			}

		}
		#endregion

		private void buttonRestoreDatabase_Click(object sender, System.EventArgs e)
		{
			Config conf = new Config();
			openFileDialog1.Filter = "Backup files (*.bak)|*.bak|All files (*.*)|*.*";
			openFileDialog1.FilterIndex = 0;
			openFileDialog1.RestoreDirectory = true ;
			
			openFileDialog1.FileName =  "";

			if(openFileDialog1.ShowDialog() == DialogResult.OK) 
			{
				// open the file.
				string strFile = openFileDialog1.FileName;
				SqlCommand cmd = new SqlCommand();
				SqlConnection conn = new SqlConnection(conf.ConnectionString);
				cmd.Connection = conn;
				string singleUserDb = null;
				try
				{
					cmd.Connection.Open();
					string databaseName = cmd.Connection.Database;
			
					// Running from master means this session is not itself using the target
					// database, which would block both the single-user switch and the restore.
					cmd.CommandText = "USE [master]";
					cmd.ExecuteNonQuery();

					cmd.CommandText = string.Format("ALTER DATABASE {0} SET SINGLE_USER WITH ROLLBACK IMMEDIATE",QuoteName(databaseName));
					cmd.ExecuteNonQuery();
					// The name is recorded only after the switch succeeds and is cleared once
					// multi-user mode is back, so the catch block resets only a database left in
					// single-user mode.
					singleUserDb = databaseName;

					cmd.CommandText = string.Format(@"RESTORE DATABASE {0}
                        FROM DISK = @file WITH REPLACE",QuoteName(databaseName));
					cmd.Parameters.AddWithValue("@file", strFile);
					cmd.ExecuteNonQuery();
					// Parameters are cleared so the reused command sends no leftover @file to the
					// next statement.
					cmd.Parameters.Clear();

					cmd.CommandText = string.Format("ALTER DATABASE {0} SET MULTI_USER",QuoteName(databaseName));
					cmd.ExecuteNonQuery();
					singleUserDb = null;

					cmd.Connection.Close();
					MessageBox.Show("Database restored successfully");

				}
				catch (Exception ex)
				{
					// The reset's own failure is swallowed so the user still sees the original
					// error.
					if (singleUserDb != null)
					{
						try
						{
							// A connection that is not open is closed first so Open can be called
							// from any state.
							if (conn.State != System.Data.ConnectionState.Open)
							{
								conn.Close();
								conn.Open();
							}
							cmd.Parameters.Clear();
							cmd.CommandText = string.Format("ALTER DATABASE {0} SET MULTI_USER",QuoteName(singleUserDb));
							cmd.ExecuteNonQuery();
						}
						catch (Exception)
						{
						}
					}
					MessageBox.Show(ex.Message);
				}
				finally
				{
					cmd.Dispose();
				}
			}

		}
	}
}
