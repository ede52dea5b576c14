/*
 * Displays an exception's public properties in a property grid, with one button that closes the
 * dialog; the constructor builds the controls first and then hands the exception to the grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using zalvoLix.Library.Extension;
using zalvoLix.Library.Properties;

namespace zalvoLix.Library
{
	namespace Traceing
	{
		/// <summary>
		/// Allgemeiner Dialog zur Anzeige von Meldungen (gemäß Standard mit OK-Button)
		/// </summary>
		public class dlgErrorMessage : Form
		{
			#region Forms-Designer generated code

			/// <summary>
			/// Serves as both AcceptButton and CancelButton, so Enter and Escape both close the
			/// dialog with DialogResult.OK.
			/// </summary>
			private System.Windows.Forms.Button cmdClose;
			private System.Windows.Forms.PropertyGrid pgException;
			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.IContainer components = null;
			#endregion  Forms-Designer generated code

			/// <summary>
			/// Erzeugt einen Dialog, der eine Exception anzeigt.
			/// </summary>
			/// <param name="ex">Die anzuzeigende Exception</param>
			public dlgErrorMessage(Exception ex)
			{
				InitializeComponent();

				// Must follow InitializeComponent, because pgException is null until that call
				// creates it.
				pgException.SelectedObject = ex;
			}

			#region Forms-Designer generated code
			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				// InitializeComponent never creates components, so it stays null here and the null
				// check is required.
				if( disposing && this.components != null )
				{
					components.Dispose();
				}
				base.Dispose( disposing );
			}

			private void InitializeComponent()
			{
				this.cmdClose = new System.Windows.Forms.Button();
				this.pgException = new System.Windows.Forms.PropertyGrid();
				this.SuspendLayout();
				// 
				// cmdClose
				// 
				this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
				this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.cmdClose.Location = new System.Drawing.Point(459, 367);
				this.cmdClose.Name = "cmdClose";
				this.cmdClose.Size = new System.Drawing.Size(75, 23);
				this.cmdClose.TabIndex = 0;
				this.cmdClose.Text = "Schliessen";
				this.cmdClose.UseVisualStyleBackColor = true;
				// 
				// pgException
				// 
				this.pgException.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
				this.pgException.CommandsVisibleIfAvailable = false;
				this.pgException.HelpVisible = false;
				this.pgException.Location = new System.Drawing.Point(12, 12);
				this.pgException.Name = "pgException";
				this.pgException.Size = new System.Drawing.Size(522, 349);
				this.pgException.TabIndex = 6;
				this.pgException.ToolbarVisible = false;
				// 
				// dlgErrorMessage
				// 
				this.AcceptButton = this.cmdClose;
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.CancelButton = this.cmdClose;
				this.ClientSize = new System.Drawing.Size(546, 402);
				this.Controls.Add(this.cmdClose);
				this.Controls.Add(this.pgException);
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "dlgErrorMessage";
				this.ShowIcon = false;
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				this.Text = "Details zu Fehlermeldung ";
				this.ResumeLayout(false);

			}
			#endregion
		}
	}
}
