using System;
using System.Windows.Forms;
using cyviRix.Prm.Client;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Data;

namespace Prm.Client
{
	/// <summary>
	/// Summary description for FormMainDebug.
	/// </summary>
	public class FormMainDebug : Form
	{
		private cyviRix.Prm.Client.UI.BaseControls.PrmButton buttonDesktop;
        private cyviRix.Prm.Client.UI.BaseControls.PrmButton buttonAbout;
		private cyviRix.Prm.Client.UI.BaseControls.PrmButton buttonPatient;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		protected string desktopTitle;
		protected FormDesktop mainForm;
		/// <summary>
		/// Post-incremented, so the first extra desktop is titled "Desktop 0" and the next "Desktop
		/// 1". The main desktop never uses a number.
		/// </summary>
		protected int desktopCount;

		public FormMainDebug()
		{
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        private void buttonAbout_Click(object sender, EventArgs e)
        {
	        using (new PrmCursor(this))
	        {
				PrmAboutBox.ShowPrmAboutBox(this);
	        }
        }

		private void buttonDesktop_Click(object sender, EventArgs e)
		{
			using (new PrmCursor(this))
			{
			    // Create a new Desktop form
				FormDesktop desktop = (FormDesktop) PrmForm.ReturnStartThreadedForm("cyviRix.Prm.Client.UI.Desktop.FormDesktop", null);
				// Only the first desktop becomes the main form, so only its closing closes this
				// window.
				if (mainForm == null)
				{
					mainForm = desktop;
					// set main form hook
					PrmApplication.ApplicationContext.SetMainForm(mainForm);
					// this new Desktop is the main form and should exit the application because it is the main form
					mainForm.FormClosed += new FormClosedEventHandler(mainForm_FormClosed);
				}
				else
				{
					// this new Desktop is a super session desktop that should not exit the application
					desktop.FormSwitchName = "Desktop " + Convert.ToString(desktopCount++);				
				}
			}
		}

		private void mainForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// FormClosed can be raised on a thread other than this form's. BeginInvoke reposts the
			// handler here and returns without waiting for it.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new FormClosedEventHandler(mainForm_FormClosed), new object[] { sender, e });
				return;
			}

			Close();
		}

		private void buttonPatient_Click(object sender, EventArgs e)
		{
			// allow user to find patient and fill in other parameters, this is just a quick way to build the UI
            using (new cyviRix.Prm.Client.UI.BaseControls.PrmCursor(this))
            {
                Guid patientUid = cyviRix.Prm.Client.UI.MainMenu.OpenFindPatient(this, true, false);
                // An empty Guid is treated as no selection, so nothing opens.
                if (patientUid != System.Guid.Empty)
                {
                    // and launch the demographics from the mainform
                    cyviRix.Prm.Client.UI.MainMenu.OpenPatientDemographics(this, patientUid);
                }
            }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			Icon = PrmApplication._ProductIcon;

			// Opens the first desktop before minimizing, so that desktop becomes the main form
			// while this window stays out of the way.
			buttonDesktop_Click(null, EventArgs.Empty);
			WindowState = FormWindowState.Minimized;

			// DesktopTitle only takes effect if it is set to a non-empty value before the form
			// loads.
			if (!string.IsNullOrEmpty(desktopTitle))
			{
				Text = desktopTitle;
			}
		}

		public string DesktopTitle
		{
			get
			{
				return desktopTitle;
			}
			set
			{
				desktopTitle = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            this.components = new System.ComponentModel.Container();
            this.buttonDesktop = new cyviRix.Prm.Client.UI.BaseControls.PrmButton(this.components);
            this.buttonAbout = new cyviRix.Prm.Client.UI.BaseControls.PrmButton(this.components);
            this.buttonPatient = new cyviRix.Prm.Client.UI.BaseControls.PrmButton(this.components);
            this.SuspendLayout();
            // 
            // buttonDesktop
            // 
            this.buttonDesktop.Location = new System.Drawing.Point(12, 45);
            this.buttonDesktop.Name = "buttonDesktop";
            this.buttonDesktop.Size = new System.Drawing.Size(122, 27);
            this.buttonDesktop.TabIndex = 0;
            this.buttonDesktop.Text = "Desktop";
            this.buttonDesktop.UseVisualStyleBackColor = true;
            this.buttonDesktop.Click += new System.EventHandler(this.buttonDesktop_Click);
            // 
            // buttonAbout
            // 
            this.buttonAbout.Location = new System.Drawing.Point(12, 12);
            this.buttonAbout.Name = "buttonAbout";
            this.buttonAbout.Size = new System.Drawing.Size(122, 27);
            this.buttonAbout.TabIndex = 1;
            this.buttonAbout.Text = "About";
            this.buttonAbout.UseVisualStyleBackColor = true;
            this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
            // 
            // buttonPatient
            // 
            this.buttonPatient.Location = new System.Drawing.Point(12, 78);
            this.buttonPatient.Name = "buttonPatient";
            this.buttonPatient.Size = new System.Drawing.Size(122, 27);
            this.buttonPatient.TabIndex = 2;
            this.buttonPatient.Text = "Patient Demographics";
            this.buttonPatient.UseVisualStyleBackColor = true;
            this.buttonPatient.Click += new System.EventHandler(this.buttonPatient_Click);
            // 
            // FormMainDebug
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(145, 116);
            this.Controls.Add(this.buttonPatient);
            this.Controls.Add(this.buttonAbout);
            this.Controls.Add(this.buttonDesktop);
            this.MinimumSize = new System.Drawing.Size(160, 150);
            this.Name = "FormMainDebug";
            this.Text = "Main Form";
            this.ResumeLayout(false);
		}

		#endregion
    }
}
