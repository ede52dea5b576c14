/*
 * Hosts the dataset control on a shown form with a dataset read from a small tab-separated file,
 * then drives its toolbar buttons, graph context menu and mouse handlers, and checks scales,
 * selection, clipboard text, the table, the temperature unit and Save As. The constructor gives
 * each test a new temporary directory, form and control; Dispose disposes the form, restores the
 * static temperature unit and deletes the directory. Mouse positions are computed from the scales'
 * current ranges with a linear mapping, so they follow changes of size and padding.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;
using zalvoLix.Library.Controls;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Manager;
using zalvoLix.Utl3Manager.UserControls;

namespace zalvoLix.Tests.Manager
{
	/// <summary>
	/// The dataset tab (CtlUtlDataset with CtlUtlDatasetGraph) on a shown form, driven as the mouse
	/// and the menus drive it. Dataset: 5 samples from 10:00 every minute, 20 21 (gap) 23 22 degC.
	/// </summary>
	public class DatasetTests : IDisposable
	{
		private static readonly DateTime s_Start = new DateTime(2024, 3, 5, 10, 0, 0);
		private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "dataset-" + Guid.NewGuid().ToString("N"));
		private readonly Form m_Form = new Form { Size = new Size(900, 500) };
		private readonly CtlUtlDataset m_Ctl = new CtlUtlDataset();
		private readonly UtlDataset m_Dataset;
		/// <summary>
		/// The temperature unit is static, so it is saved here and restored in Dispose.
		/// </summary>
		private readonly enmTemperatureUnit m_Unit = SampleList.TemperatureUnit;

		public DatasetTests()
		{
			SampleList.TemperatureUnit = enmTemperatureUnit.Celsius;
			Directory.CreateDirectory(m_Dir);
			string path = Path.Combine(m_Dir, "in.csv");
			// The third sample has no value, so of the five samples only four carry values; this
			// is why select-all finds four.
			File.WriteAllText(path, "Version\t1.0\r\nProject\tP1\r\nLocation\tRoof\r\nSerialNumber\t1234\r\n"
				+ "SamplingStartsAt\t2024.03.05 10:00:00\r\nSamplingInterval\t00:01:00\r\nStartDelay\t00:00:00\r\nIsRawData\tFalse\r\nSamples\r\n"
				+ "x\t20\r\nx\t21\r\nx\t\r\nx\t23\r\nx\t22\r\n");
			m_Dataset = UtlDataset.Open(path, enmFiletype.Txt);
			m_Ctl.UtlDataset = m_Dataset;
			m_Form.Controls.Add(m_Ctl);
			m_Form.Show();
			// Pumping messages once lets the form lay out the control before the graph is
			// refreshed and measured.
			Application.DoEvents();
			Graph.Refresh();
		}

		public void Dispose()
		{
			m_Form.Dispose();
			SampleList.TemperatureUnit = m_Unit;
			Directory.Delete(m_Dir, true);
		}

		private T Find<T>(Control parent) where T : Control
		{
			foreach (Control c in parent.Controls)
			{	if (c is T) return (T) c;
				T found = Find<T>(c);
				if (found != null) return found;
			}
			return null;
		}

		private CtlUtlDatasetGraph Graph { get { return Find<CtlUtlDatasetGraph>(m_Ctl); } }
		private CDateTimeScale DateTimeScale { get { return Find<CDateTimeScale>(m_Ctl); } }
		private LinearScale LinearScale { get { return Find<LinearScale>(m_Ctl); } }
		private void Click(string name) { Find<ToolStrip>(m_Ctl).Items[name].PerformClick(); }
		private void Menu(string name) { Graph.ContextMenuStrip.Items[name].PerformClick(); }

		/// <summary>X of a time and Y of a value in the graph, as it maps them</summary>
		private int X(DateTime t)
		{	CtlUtlDatasetGraph g = Graph;
			// Maps a time linearly from the scale range onto the width inside the padding: with a
			// 4-minute range, the one-minute mark lies a quarter of the way across.
			return (int) Math.Round(g.Padding.Left + (t - DateTimeScale.minDateTime).TotalSeconds * (g.Width - g.Padding.Horizontal) / (DateTimeScale.maxDateTime - DateTimeScale.minDateTime).TotalSeconds);
		}

		private void Mouse(string method, int x, int y)
		{	typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Graph, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		private void Drag(int x0, int y0, int x1, int y1)
		{	Mouse("OnMouseDown", x0, y0);
			Mouse("OnMouseMove", x1, y1);
			Mouse("OnMouseUp", x1, y1);
		}

		/// <summary>Runs show (a modal call) while a timer hands each modal form it opens, in turn, to the
		/// next of onForms and closes any more; what that throws is thrown after show, as escaping Mono's
		/// modal loop would spoil later tests' drop-downs</summary>
		internal static void WhileModal(Action show, params Action<Form>[] onForms)
		{	Timer timer = new Timer { Interval = 100 };
			ExceptionDispatchInfo error = null;
			List<Form> seen = new List<Form>();
			timer.Tick += (s, e) =>
			{	Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !seen.Contains(f));
				if (dlg == null) return;
				seen.Add(dlg);
				timer.Stop();
				// After a failed handler, or when more forms open than handlers were given, the
				// form is simply closed so the modal call returns.
				try { if (error != null || seen.Count > onForms.Length) dlg.Close(); else onForms[seen.Count - 1](dlg); }
				catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); dlg.Close(); }
				timer.Start();
			};
			timer.Start();
			show();
			timer.Dispose();
			// The captured exception is rethrown with its original stack; the count check then
			// makes sure every handler was used.
			error?.Throw();
			Assert.Equal(onForms.Length, seen.Count);
		}

		[Fact]
		public void ShowsWholeDatasetOnBothAxes()
		{
			Assert.Equal(s_Start, DateTimeScale.minDateTime);
			Assert.Equal(s_Start.AddMinutes(4), DateTimeScale.maxDateTime);
			Assert.True(LinearScale.MinValue < 20 && LinearScale.MinValue > 19);
			Assert.True(LinearScale.MaxValue > 23 && LinearScale.MaxValue < 24);
			// the plot lies beside the value axis, as high as it
			Assert.Equal(LinearScale.Top, Graph.Top);
			Assert.Equal(LinearScale.Height, Graph.Height);
			Assert.Equal(DateTimeScale.Left, Graph.Left);
		}

		[Fact]
		public void ClickSelectsTheSampleUnderTheMouse()
		{
			Click("tsbSelectSampleSingle");
			// Y of the value 21, measured up from the bottom padding, so the press lands on the
			// second sample.
			float y = Graph.Height - Graph.Padding.Bottom - (21 - LinearScale.MinValue) * (Graph.Height - Graph.Padding.Vertical) / (LinearScale.MaxValue - LinearScale.MinValue);
			Mouse("OnMouseDown", X(s_Start.AddMinutes(1)), (int) Math.Round(y));
			Assert.Equal(new[] { s_Start.AddMinutes(1) }, Graph.SelectedSampleList.Select(s => s.Time));
			// A click on a graph without scales and samples picks nothing.
			using (CtlUtlDatasetGraph empty = new CtlUtlDatasetGraph())
			{	empty.SetLeftButtonMode(enmLeftButtonMode.SelectSampleSingle);
				typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(empty, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
				// With no scales or samples, the selection stays null rather than empty.
				Assert.Null(empty.SelectedSampleList);
			}
		}

		[Fact]
		public void RectangleJustBeforeTheFirstSampleSelectsItOnlyIfItReachesIt()
		{
			Click("tsbSelectSampleRectangle");
			// The drag starts 3 pixels before the first sample and ends 3 past the second; the
			// next one ends 3 pixels short of the first sample, so the list is empty.
			Drag(X(s_Start) - 3, 1, X(s_Start.AddMinutes(1)) + 3, Graph.Height - 1);
			Assert.Equal(new[] { s_Start, s_Start.AddMinutes(1) }, Graph.SelectedSampleList.Select(s => s.Time));
			// one ending just before it selects nothing
			Drag(X(s_Start) - 9, 1, X(s_Start) - 3, Graph.Height - 1);
			Assert.Empty(Graph.SelectedSampleList);
		}

		[Fact]
		public void ZoomThenResetRestoresTheRange()
		{
			Click("tsbZoomToRectangle");
			// Dragging from the first to the third minute over the upper half zooms into that time
			// and the higher values; the minimum may be a second off from pixel rounding, and the
			// zoom clears the selection.
			Drag(X(s_Start.AddMinutes(1)), 1, X(s_Start.AddMinutes(3)), Graph.Height / 2);
			Assert.InRange(DateTimeScale.minDateTime, s_Start.AddSeconds(59), s_Start.AddSeconds(61));
			Assert.True(LinearScale.MinValue > 20);
			Assert.Null(Graph.SelectedSampleList);

			Click("tsbZoomReset");
			Assert.Equal(s_Start, DateTimeScale.minDateTime);
			Assert.Equal(s_Start.AddMinutes(4), DateTimeScale.maxDateTime);
			Assert.True(LinearScale.MinValue < 20);
		}

		[Fact]
		public void SelectAllTakesEveryValueAndUnselectClears()
		{
			Menu("tsmSelectAllSamples");
			Assert.Equal(4, Graph.SelectedSampleList.Count);
			Menu("tsmUnselectAllSamples");
			Assert.Null(Graph.SelectedSampleList);
		}

		[Fact]
		public void CopyAllAndSelectedPutTheTextLayoutOnTheClipboard()
		{
			// Copying shows a modal dialog, closed here; the clipboard then holds the header and
			// every sample, and NumberOfSamples counts the gap too, while the selected copy counts
			// only the four selected.
			WhileModal(() => Menu("tsmCopyAll"), dlg => dlg.Close());
			string text = Clipboard.GetText();
			Assert.StartsWith("Version\t1.0\r\nProject\tP1\r\n", text);
			Assert.Contains("NumberOfSamples\t5\r\n", text);
			Assert.EndsWith("2024.03.05 10:04:00\t22\r\n", text);

			Menu("tsmSelectAllSamples");
			WhileModal(() => Menu("tsmCopySelected"), dlg => dlg.Close());
			Assert.Contains("NumberOfSamples\t4\r\n", Clipboard.GetText());
		}

		[Fact]
		public void ShowTableTogglesTheSampleTable()
		{
			DataGridView table = Find<DataGridView>(m_Ctl);
			Assert.True(table.Visible);
			Assert.Equal(5, table.RowCount);
			Menu("tsmShowTable");
			Assert.False(table.Visible);
			Menu("tsmShowTable");
			Assert.True(table.Visible);
		}

		[Fact]
		public void TemperatureUnitChangeRedisplaysValues()
		{
			SampleList.TemperatureUnit = enmTemperatureUnit.Fahrenheit;
			m_Ctl.TemperatureUnitChanged();
			// 20..23 degC are 68..73.4 degF
			Assert.True(LinearScale.MinValue > 67 && LinearScale.MinValue < 68);
			Assert.True(LinearScale.MaxValue > 73.4 && LinearScale.MaxValue < 74.4);
			Assert.Equal("°F", LinearScale.Caption);
			Assert.Equal("68.00", string.Format("{0}", Find<DataGridView>(m_Ctl).Rows[0].Cells[1].FormattedValue).Replace(',', '.'));
		}

		[Fact]
		public void SaveAsTakesTheTypeFromTheExtension()
		{
			foreach (string name in new[] { "a.utl", "b.xml", "c.csv", "d.txt", "e" })
			{	WhileModal(m_Ctl.SaveDataSetAs, dlg =>
				{	dlg.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = Path.Combine(m_Dir, name);
					dlg.AcceptButton.PerformClick();
				});
			}
			Assert.Equal(5, UtlDataset.Open(Path.Combine(m_Dir, "a.utl"), enmFiletype.Utl).NumberOfSamples);
			Assert.Contains("<Project>P1</Project>", File.ReadAllText(Path.Combine(m_Dir, "b.xml")));
			Assert.StartsWith("Version\t1.0", File.ReadAllText(Path.Combine(m_Dir, "c.csv")));
			Assert.StartsWith("Version\t1.0", File.ReadAllText(Path.Combine(m_Dir, "d.txt")));
			// A name without an extension is saved as .utl, and the dataset then carries that file
			// name.
			Assert.Equal(m_Dataset.Filename, Path.Combine(m_Dir, "e.utl"));
		}

		[Fact]
		public void PropertiesShowTheDataset()
		{
			object shown = null;
			WhileModal(m_Ctl.Edit, dlg =>
			{	shown = Find<PropertyGrid>(dlg).SelectedObject;
				dlg.Close();
			});
			Assert.Same(m_Dataset, shown);
		}

		[Fact]
		public void CloseButtonAsksToClose()
		{
			int requests = 0;
			m_Ctl.UserCloseRequest += (s, e) => requests++;
			// The close button raises UserCloseRequest exactly once.
			Click("tsbClose");
			Assert.Equal(1, requests);
		}
	}
}
