/*
 * Edits compiler switches in a two-column grid and keeps the parent's switch string in step with
 * it. Rows 0 to 3 hold locked permanent switches and later rows hold user entries. FillDataGrid
 * loads the stored string into the grid at startup. Each button handler that goes ahead edits the
 * grid and then calls SetCompilerString, which rebuilds the string through CreateSwitchString and
 * passes it up. IsPermanent stops Add and Remove while a permanent row is selected.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;

namespace TelnoNia
{
	public class CompilerSwitchSettings : TelnoNia.UserSettings<Settings>
	{
		private SettingsBackgroundPanel SettingsBackgroundPanel_;

		private DataGridView DataGridSwitches_ = new DataGridView();
		public Button btnAdd_ = new Button();
		public Button btnRemove_ = new Button();
		public Button btnClear_ = new Button();

		/// <summary>
		/// Type-column label given to loaded or rebuilt switches in rows 4 and beyond.
		/// </summary>
		public string userdefined_ = "user-defined";

		public CompilerSwitchSettings() : base() { }

		public CompilerSwitchSettings(Settings parent)
			: base(parent)
		{
			this.SettingsBackgroundPanel_ = new SettingsBackgroundPanel("Settings :: Compiler Options :: Switches","Switches");
			this.SettingsBackgroundPanel_.Location = this.Parent_.OffsetForPages();
			this.SettingsBackgroundPanel_.Size = this.Parent_.PageSize();

			this.SettingsBackgroundPanel_.InitGraphics();
			
			this.Parent_.Controls.Add(this.SettingsBackgroundPanel_);
			this.SettingsBackgroundPanel_.Controls.Add(this.DataGridSwitches_);
			this.SettingsBackgroundPanel_.Controls.Add(this.btnAdd_);
			this.SettingsBackgroundPanel_.Controls.Add(this.btnClear_);
			this.SettingsBackgroundPanel_.Controls.Add(this.btnRemove_);

			// The buttons below are positioned from the grid's edges, so the grid must be laid out
			// first. The grid in turn needs InitGraphics to have set the panel's usable area.
			this.InitializeDataGrid();

			this.btnRemove_.Size = new Size(140, 30);
			// Remove sits 2 px inside the grid's right edge and 10 px below it. Add goes 10 px to
			// its left, and Clear goes 2 px inside the grid's left edge.
			this.btnRemove_.Location = new Point(this.DataGridSwitches_.Right - btnRemove_.Width - 2, this.DataGridSwitches_.Bottom + 10);
			this.btnRemove_.Name = "btnRemove_";
			this.btnRemove_.TabIndex = 2;
			this.btnRemove_.Text = "Remove Selection";
			this.btnRemove_.UseVisualStyleBackColor = true;
			this.btnRemove_.Click += new System.EventHandler(this.btnRemove__Click);

			this.btnAdd_.Size = new Size(105, 30);
			this.btnAdd_.Location = new Point(this.btnRemove_.Left - 10 - this.btnAdd_.Size.Width, this.DataGridSwitches_.Bottom + 10);
			this.btnAdd_.Name = "btnAdd_";
			this.btnAdd_.TabIndex = 1;
			this.btnAdd_.Text = "Add Selection";
			this.btnAdd_.UseVisualStyleBackColor = true;
			this.btnAdd_.Click += new System.EventHandler(this.btnAdd__Click);

			this.btnClear_.Location = new Point(this.DataGridSwitches_.Left + 2, this.DataGridSwitches_.Bottom + 10);
			this.btnClear_.Name = "btnClear_";
			this.btnClear_.Size = new System.Drawing.Size(105, 30);
			this.btnClear_.TabIndex = 3;
			this.btnClear_.Text = "Clear All";
			this.btnClear_.UseVisualStyleBackColor = true;
			this.btnClear_.Click += new System.EventHandler(this.btnClear__Click);
		}

		public void InitializeDataGrid()
		{
			try
			{

				this.DataGridSwitches_.Location = this.SettingsBackgroundPanel_.GetUseableUpperLeftCorner();
				Size BackgroundSize = this.SettingsBackgroundPanel_.GetUseableSize();
				// Leaves 30 px of the usable height for the button row.
				this.DataGridSwitches_.Size = new Size(BackgroundSize.Width, BackgroundSize.Height - 30);

				this.DataGridSwitches_.Rows.Clear();

				this.DataGridSwitches_.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
				this.DataGridSwitches_.BackgroundColor = Color.White;
				this.DataGridSwitches_.MultiSelect = false;
				this.DataGridSwitches_.ReadOnly = false;
				this.DataGridSwitches_.RowHeadersVisible = false;
				this.DataGridSwitches_.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
				this.DataGridSwitches_.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(235, 235, 235);
				this.DataGridSwitches_.ColumnHeadersDefaultCellStyle.BackColor = Color.DarkGray;
				this.DataGridSwitches_.DefaultCellStyle.SelectionBackColor = Color.FromArgb(197, 211, 214);
				this.DataGridSwitches_.DefaultCellStyle.SelectionForeColor = Color.Black;
			
				this.DataGridSwitches_.Columns.Add("Switches", "Switches");
				this.DataGridSwitches_.Columns.Add("Type", "Type");

				int GridWidth = this.DataGridSwitches_.Width;
				// Splits the width 75/25, so a 540 px grid gives 405 and 135. These widths also
				// become the minimums, so columns cannot be narrowed.
				this.DataGridSwitches_.Columns[0].Width = Convert.ToInt32(GridWidth * 0.75);
				this.DataGridSwitches_.Columns[1].Width = Convert.ToInt32(GridWidth * 0.25);

				this.DataGridSwitches_.Columns[0].MinimumWidth = this.DataGridSwitches_.Columns[0].Width;
				this.DataGridSwitches_.Columns[1].MinimumWidth = this.DataGridSwitches_.Columns[1].Width;

				// Other methods treat index 4 as the first user row, so these four rows must stay
				// first.
				this.DataGridSwitches_.Rows.Add(new string[] { "-fpack-struct", "permanent" });
				this.DataGridSwitches_.Rows.Add(new string[] { "-gstabs+", "permanent" });
				this.DataGridSwitches_.Rows.Add(new string[] { "-mthreads", "permanent" });
				this.DataGridSwitches_.Rows.Add(new string[] { "-mno-cygwin", "permanent" });

				// Adds ten blank user rows with only the switch cell given. Row i already exists
				// on each pass, so the Type cells of rows 0 to 9 and the switch cells of rows 0 to
				// 3 get locked.
				for (int i = 0; i < 10; i++)
				{
					this.DataGridSwitches_.Rows.Add(new object[] { "" });
					this.DataGridSwitches_.Rows[i].Cells[1].ReadOnly = true;

					if (i < 4)
					{
						this.DataGridSwitches_.Rows[i].Cells[0].ReadOnly = true;
					}
				}

				this.FillDataGrid();
			}
			catch (Exception ex)
			{
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		private void btnAdd__Click(object sender, EventArgs e)
		{
			try
			{
				// Does nothing while a permanent row is selected.
				if (this.IsPermanent())
				{
					return;
				}
				else
				{
					// Pushes the grid to the parent first. A blank row is appended only when
					// AddRow finds no empty switch cell.
					this.SetCompilerString();

					if (this.AddRow())
					{
						this.DataGridSwitches_.Rows.Add(new string[] { "", "" });
					}

					return;
				}
				
			}
			catch (Exception ex)
			{
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		private void btnRemove__Click(object sender, EventArgs e)
		{
			try
			{
				if (this.IsPermanent())
				{
					return;
				}

				// Blanks the selected user row rather than deleting it. With no user row selected,
				// only the string is rebuilt.
				int SelectedRow = this.GetCurrentSelectedRow();
				if (SelectedRow != -1)
				{
					this.DataGridSwitches_.Rows[SelectedRow].Cells[0].Value = "";
					this.DataGridSwitches_.Rows[SelectedRow].Cells[1].Value = "";
				}

				this.SetCompilerString();
			}
			catch (Exception ex)
			{
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		private void btnClear__Click(object sender, EventArgs e)
		{
			try
			{
				// Blanks every user row but keeps the row count. The Count - 1 bound, used
				// throughout, skips the grid's trailing new-row entry.
				for (int i = 4; i < this.DataGridSwitches_.Rows.Count - 1; i++)
				{
					this.DataGridSwitches_.Rows[i].Cells[0].Value = "";
					this.DataGridSwitches_.Rows[i].Cells[1].Value = "";
				}

				this.SetCompilerString();
			}
			catch (Exception ex)
			{
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}


		public bool IsPermanent()
		{
			for (int i = 0; i < (this.DataGridSwitches_.Rows.Count - 1); i++)
			{
				if ((this.DataGridSwitches_.Rows[i].Selected == true) && (i < 4))
				{
					return true;
				}
			}

			return false;
		}

		public int GetCurrentSelectedRow()
		{			
			// A selected permanent row, or no selection, yields -1.
			for (int i = 4; i < (this.DataGridSwitches_.Rows.Count - 1); i++)
			{
				if (this.DataGridSwitches_.Rows[i].Selected == true)
				{
					return i;
				}
			}
			
			return -1;
		}

		public string CreateSwitchString()
		{
			string NewSwitchString = "";

			try
			{
				// A value containing a space, such as "-O 2", is flagged in the Type column and
				// left out. Each non-empty single token is appended with a trailing space. For
				// example, the four permanent rows plus "-O2" give "-fpack-struct -gstabs+
				// -mthreads -mno-cygwin -O2 ".
				for (int i = 0; i < (this.DataGridSwitches_.Rows.Count - 1); i++)
				{
					string CurrentRowString = this.DataGridSwitches_.Rows[i].Cells[0].Value.ToString();
					string[] Temp = CurrentRowString.Split(' ');

					if (Temp.Length > 1)
					{
						this.DataGridSwitches_.Rows[i].Cells[1].Value = "Error: spaces";
					}
					else if (CurrentRowString != "")
					{
						if (i > 3)
						{
							this.DataGridSwitches_.Rows[i].Cells[1].Value = this.userdefined_;
						}

						NewSwitchString += CurrentRowString + " ";
					}
				}
			}
			catch(Exception ex)
			{
				// On a throw, the string built so far is returned.
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}

			return NewSwitchString;
		}

		public void FillDataGrid()
		{
			try
			{
				// Token indices map directly to row indices, and tokens 0 to 3 are skipped as the
				// permanent switches. The example string above splits into six tokens. "-O2" lands
				// in row 4, and the empty sixth token left by the trailing space is ignored.
				string[] Temp = this.Parent_.Parent_.CompilerSwitches_.Split(' ');

				if (Temp.Length > 4)
				{
					for (int i = 4; i < Temp.Length; i++)
					{
						if ((Temp[i] != "") && (Temp[i] != " "))
						{
							// A blank row is appended only once no empty row remains.
							if (this.AddRow())
							{
								this.DataGridSwitches_.Rows.Add(new string[] { "", this.userdefined_ });
							}

							this.DataGridSwitches_.Rows[i].Cells[0].Value = Temp[i];
							this.DataGridSwitches_.Rows[i].Cells[1].Value = this.userdefined_;
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		public bool AddRow()
		{
			try
			{
				// Returns false at the first empty switch cell and true when all rows are filled.
				// If a cell read throws, the error is logged and true is returned.
				for (int i = 0; i < (this.DataGridSwitches_.Rows.Count - 1); i++)
				{
					string RowString = this.DataGridSwitches_.Rows[i].Cells[0].Value.ToString();

					if (RowString == "")
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}

			return true;
		}

		public void SetCompilerString()
		{
			try
			{
				string CompilerSwitchesString = this.CreateSwitchString();
				this.Parent_.Parent_.SetCompilerSwitches(CompilerSwitchesString);
			}
			catch (Exception ex)
			{
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}


		public override void HideEverything()
		{
			this.SettingsBackgroundPanel_.Hide();
			this.DataGridSwitches_.Hide();
			this.btnAdd_.Hide();
			this.btnRemove_.Hide();
			this.btnClear_.Hide();
		}

		public override void ShowEverything()
		{
			this.SettingsBackgroundPanel_.Show();
			this.DataGridSwitches_.Show();
			this.btnAdd_.Show();
			this.btnRemove_.Show();
			this.btnClear_.Show();
		}


	}

}
