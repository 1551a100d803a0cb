/*
 * Wizard page where the user picks either no delimiter or a custom one-character delimiter. Radio
 * button changes are reported to the wizard context through a callback. The action sent depends on
 * the parent wizard's job. Tab and space are shown in the text box as string-table texts instead
 * of raw characters, and the Delimiter property converts between those texts and chars. The key
 * handlers keep the box holding one whole token at a time.
 */
namespace App
{
	public class DelimiterPage : System.Windows.Forms.UserControl
	{
		private ActionCallback actionCallback;
		private WizardContext context;
		private System.Windows.Forms.RadioButton enterDelimiterRadioButton;
		private System.Windows.Forms.RadioButton noDelimiterRadioButton;
		private System.Windows.Forms.TextBox delimiterTextBox;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Parent is set to the wizard because the radio handler later casts Parent to WizardForm
		/// to read its Job; the page starts hidden.
		/// </summary>
		public DelimiterPage(WizardForm wizard, WizardContext wizardContext)
		{
			this.InitializeComponent();
			this.Parent = wizard;
			this.Visible = false;
			this.context = wizardContext;
			this.actionCallback = new ActionCallback(wizardContext.OnWizardAction);
			this.ApplyLanguage();
		}

		public bool UseCustomDelimiter
		{
			get
			{
				return this.enterDelimiterRadioButton.Checked;
			}
			set
			{
				if (value)
				{
					this.enterDelimiterRadioButton.Checked = true;
					this.delimiterTextBox.Enabled = true;
				}
				else
				{
					this.noDelimiterRadioButton.Checked = true;
					this.delimiterTextBox.Enabled = false;
				}
			}
		}

		/// <summary>
		/// The getter returns '\0' when no custom delimiter is chosen or the box is empty; texts
		/// 477 and 488 map to tab and space, and any other text goes through Convert.ToChar, which
		/// accepts only a single character. The setter reverses the mapping, so setting '\t' writes
		/// text 477 and reading back gives '\t'.
		/// </summary>
		public char Delimiter
		{
			get
			{
				char result;
				if (!this.UseCustomDelimiter)
				{
					result = '\0';
				}
				else
				{
					if (string.IsNullOrEmpty(this.delimiterTextBox.Text))
					{
						result = '\0';
					}
					else
					{
						if (this.delimiterTextBox.Text == StringTable.ReadString(477))
						{
							result = '\t';
						}
						else
						{
							if (this.delimiterTextBox.Text == StringTable.ReadString(488))
							{
								result = ' ';
							}
							else
							{
								result = System.Convert.ToChar(this.delimiterTextBox.Text);
							}
						}
					}
				}
				return result;
			}
			set
			{
				if (value == '\t')
				{
					this.delimiterTextBox.Text = StringTable.ReadString(477);
				}
				else
				{
					if (value == ' ')
					{
						this.delimiterTextBox.Text = StringTable.ReadString(488);
					}
					else
					{
						this.delimiterTextBox.Text = value.ToString();
					}
				}
			}
		}

		/// <summary>
		/// With no language code, built-in localized resources label the buttons; otherwise the
		/// IniFile for that code supplies them.
		/// </summary>
		private void ApplyLanguage()
		{
			if (string.IsNullOrEmpty(ConversionForm.LanguageCode))
			{
				this.noDelimiterRadioButton.Text = LocalizedStrings.WizardDelimiterPageNoDelimiter;
				this.enterDelimiterRadioButton.Text = LocalizedStrings.WizardDelimiterPageEnterDelimiter;
			}
			else
			{
				IniFile iniFile = new IniFile(ConversionForm.LanguageCode);
				this.noDelimiterRadioButton.Text = iniFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(571));
				this.enterDelimiterRadioButton.Text = iniFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(632));
			}
		}

		/// <summary>
		/// This also fires when the button is unchecked because the other button was chosen, which
		/// disables the box and reports the no-delimiter choice.
		/// </summary>
		private void EnterDelimiterRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.enterDelimiterRadioButton.Checked)
			{
				this.delimiterTextBox.Enabled = true;
				this.delimiterTextBox.Focus();
				this.actionCallback(WizardAction.UseCustomDelimiter);
			}
			else
			{
				this.delimiterTextBox.Enabled = false;
				// A BASIC programming job with a Pc2Sd source gets its own no-delimiter action.
				if ((this.Parent as WizardForm).Job.ProgramType == ProgramType.BasicProgramming && (this.Parent as WizardForm).Job.SourceType == SourceType.Pc2Sd)
				{
					this.actionCallback(WizardAction.NoDelimiterBasic);
				}
				else
				{
					this.actionCallback(WizardAction.NoDelimiter);
				}
			}
		}

		/// <summary>
		/// Each printable key replaces the whole text, and MaxLength is set to the new token's
		/// length. For example, Space writes text 488 with MaxLength 7 and puts the caret at the
		/// end.
		/// </summary>
		private void DelimiterTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!char.IsControl(e.KeyChar))
			{
				if (e.KeyChar == ' ')
				{
					this.delimiterTextBox.MaxLength = 7;
					this.delimiterTextBox.Text = StringTable.ReadString(488);
					this.delimiterTextBox.SelectionStart = 7;
				}
				else
				{
					this.delimiterTextBox.MaxLength = 1;
					this.delimiterTextBox.Text = e.KeyChar.ToString();
					this.delimiterTextBox.SelectionStart = 1;
				}
			}
			else
			{
				if (e.KeyChar == '\t')
				{
					this.delimiterTextBox.MaxLength = 5;
					this.delimiterTextBox.Text = StringTable.ReadString(477);
					this.delimiterTextBox.SelectionStart = 5;
				}
				// Backspace erases the whole token in one stroke, including a multi-character tab
				// or space text, then restores the one-character limit.
				if (e.KeyChar == '\b')
				{
					if (this.delimiterTextBox.SelectionStart > 0)
					{
						this.delimiterTextBox.Clear();
						this.delimiterTextBox.MaxLength = 1;
					}
				}
			}
		}

		/// <summary>
		/// Delete does the same as Backspace, but only when the caret is before the end of the
		/// text.
		/// </summary>
		private void DelimiterTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Delete)
			{
				if (this.delimiterTextBox.SelectionStart < this.delimiterTextBox.Text.Length)
				{
					this.delimiterTextBox.Clear();
					this.delimiterTextBox.MaxLength = 1;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The text box is multiline with AcceptsTab, so Tab reaches KeyPress instead of moving
		/// focus.
		/// </summary>
		private void InitializeComponent()
		{
			this.enterDelimiterRadioButton = new System.Windows.Forms.RadioButton();
			this.noDelimiterRadioButton = new System.Windows.Forms.RadioButton();
			this.delimiterTextBox = new System.Windows.Forms.TextBox();
			base.SuspendLayout();
			this.enterDelimiterRadioButton.AutoSize = true;
			this.enterDelimiterRadioButton.Location = new System.Drawing.Point(21, 41);
			this.enterDelimiterRadioButton.Name = StringTable.ReadString(284);
			this.enterDelimiterRadioButton.Size = new System.Drawing.Size(323, 17);
			this.enterDelimiterRadioButton.TabIndex = 12;
			this.enterDelimiterRadioButton.TabStop = true;
			this.enterDelimiterRadioButton.Text = StringTable.ReadString(313);
			this.enterDelimiterRadioButton.UseVisualStyleBackColor = true;
			this.enterDelimiterRadioButton.CheckedChanged += this.EnterDelimiterRadioButton_CheckedChanged;
			this.noDelimiterRadioButton.AutoSize = true;
			this.noDelimiterRadioButton.Location = new System.Drawing.Point(21, 17);
			this.noDelimiterRadioButton.Name = StringTable.ReadString(162);
			this.noDelimiterRadioButton.Size = new System.Drawing.Size(249, 17);
			this.noDelimiterRadioButton.TabIndex = 11;
			this.noDelimiterRadioButton.TabStop = true;
			this.noDelimiterRadioButton.Text = StringTable.ReadString(189);
			this.noDelimiterRadioButton.UseVisualStyleBackColor = true;
			this.delimiterTextBox.AcceptsTab = true;
			this.delimiterTextBox.Font = new System.Drawing.Font(StringTable.ReadString(1), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.delimiterTextBox.Location = new System.Drawing.Point(41, 64);
			this.delimiterTextBox.MaxLength = 1;
			this.delimiterTextBox.Multiline = true;
			this.delimiterTextBox.Name = StringTable.ReadString(114);
			this.delimiterTextBox.Size = new System.Drawing.Size(50, 22);
			this.delimiterTextBox.TabIndex = 10;
			this.delimiterTextBox.KeyDown += this.DelimiterTextBox_KeyDown;
			this.delimiterTextBox.KeyPress += this.DelimiterTextBox_KeyPress;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			base.Controls.Add(this.enterDelimiterRadioButton);
			base.Controls.Add(this.noDelimiterRadioButton);
			base.Controls.Add(this.delimiterTextBox);
			this.Font = new System.Drawing.Font(StringTable.ReadString(1), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.Name = StringTable.ReadString(25751);
			base.Size = new System.Drawing.Size(380, 288);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
