// The example host: it does the platform's part only. It starts the stand-in platform, loads the
// data file into the TV device stand-in, creates the program's Application and reads commands.
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Example
{
	static class Program
	{
		/// <summary>
		/// Commands come one per line on standard input. The loop ends on "quit" or at the end of
		/// input, and both return 0.
		/// </summary>
		static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: example DATAFILE");
				return 2;
			}
			Stubs.PlatformHost.Start();
			Stubs.TvDevice.Current = Stubs.TvDevice.Load(args[0]);
			PriroRel.App app = new PriroRel.App();
			Stubs.PlatformHost.Show(app.MainPage);
			Stubs.PlatformHost.Pump();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				// Empty entries are dropped, so repeated spaces yield no empty arguments. A blank
				// line gives no parts and is skipped.
				string[] p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (p.Length == 0)
					continue;
				try
				{
					// A missing argument, as in "size 800", throws when p[1] or p[2] is read. The
					// catch below prints the message and the loop goes on.
					switch (p[0])
					{
						case "quit": return 0;
						case "size":
							// Sizes use the invariant culture, so "1280.5" parses whatever the
							// system locale is.
							app.MainPage.Layout(new Rectangle(0, 0, double.Parse(p[1], CultureInfo.InvariantCulture), double.Parse(p[2], CultureInfo.InvariantCulture)));
							break;
						case "key":
							if (!Enum.TryParse(p[1], out UIC.Helpers.MyKeycode key) || key == UIC.Helpers.MyKeycode.Unknown)
								Console.WriteLine("error: unknown key " + p[1]);
							else
							{
								// Each key goes to the window twice, first with the flag true and
								// then false.
								app.MainWindow.OnKeyPress(new UIC.Helpers.UICKeyEventArgs(key, true));
								app.MainWindow.OnKeyPress(new UIC.Helpers.UICKeyEventArgs(key, false));
							}
							break;
						case "action":
							if (!Enum.TryParse(p[1], out UIC.Actions.EAction action))
								Console.WriteLine("error: unknown action " + p[1]);
							else if (!UIC.Actions.ActionsManager._m.Execute(action))
								Console.WriteLine("error: nothing runs action " + p[1]);
							break;
						case "tap": Tap(app.MainPage, double.Parse(p[1], CultureInfo.InvariantCulture), double.Parse(p[2], CultureInfo.InvariantCulture)); break;
						// The focused view is noted first so that Dump can compare each element
						// with it by reference.
						case "dump": focused = app.MainWindow.FocusManager.Focused; Dump(app.MainPage, 0, 0, 0); break;
						case "wait": System.Threading.Thread.Sleep(int.Parse(p[1])); break;
						case "type":
							// The text is the rest of the line after the command word, so inner
							// spaces are kept. For example, "type  hello world" becomes "hello
							// world" after Trim, Substring(4) and Trim again.
							if (app.MainWindow.FocusManager.Focused is Entry entry && entry.IsVisible)
								entry.Text = line.Trim().Substring(4).Trim();
							else
								Console.WriteLine("error: no text box has the focus");
							break;
						default: Console.WriteLine("error: unknown command " + p[0]); break;
					}
				}
				catch (Exception e)
				{
					// Any failing command prints only its message, and the next line is read.
					Console.WriteLine("error: " + e.Message);
				}
				Stubs.PlatformHost.Pump();
				// Layout once more after the queued calls, as the platform does on its next frame.
				if (app.MainPage.Width > 0)
					app.MainPage.Layout(app.MainPage.Bounds);
				Stubs.PlatformHost.Pump();
			}
			return 0;
		}

		/// <summary>
		/// Set by "dump" before each walk and read only by Dump.
		/// </summary>
		static View focused;

		/// <summary>
		/// Prints one line per visible element, indented two spaces per depth, with absolute
		/// coordinates built by adding each Bounds offset to the parent's. For example, a child at
		/// 10,5 inside a parent at 100,50 prints [110,55 ...]. An invisible element hides its whole
		/// subtree, and non-visual elements print nothing but are still walked.
		/// </summary>
		static void Dump(Element e, int depth, double x0, double y0)
		{
			if (e is VisualElement ve)
			{
				if (!ve.IsVisible)
					return;
				Rectangle b = ve.Bounds;
				x0 += b.X; y0 += b.Y;
				// The "0.#" format keeps one decimal, so 12.34 prints as 12.3.
				string line = new string(' ', depth * 2) + e.GetType().Name + (string.IsNullOrEmpty(e.StyleId) ? "" : "#" + e.StyleId)
					+ $" [{x0:0.#},{y0:0.#} {b.Width:0.#}x{b.Height:0.#}]";
				if (e is Label l) line += " text=\"" + l.Text + "\"";
				if (e is Button bt) line += " text=\"" + bt.Text + "\"";
				if (e is Slider sl) line += " value=" + sl.Value.ToString("0.###", CultureInfo.InvariantCulture);
				if (e is ProgressBar pb) line += " progress=" + pb.Progress.ToString("0.00", CultureInfo.InvariantCulture);
				if (ve.BackgroundColor != Color.Default) line += " back=" + ve.BackgroundColor.ToHex();
				if (e is BoxView bv && bv.Color != Color.Default) line += " color=" + bv.Color.ToHex();
				if (e is Label label && label.TextColor != Color.Default) line += " fore=" + label.TextColor.ToHex();
				if (e == focused) line += " focused";
				Console.WriteLine(line);
			}
			// A list is not walked through LogicalChildren. Each ViewCell's view is measured at
			// the list's width and stacked, so rows 40 and 60 high land at y 0 and 40. Other cells
			// are skipped and take no space.
			if (e is ListView lv)
			{
				// The platform's list draws its rows (group headers included) one under another.
				double y = 0;
				foreach (Cell cell in ListCells(lv))
				{
					if (!(cell is ViewCell vc))
						continue;
					Stubs.PlatformHost.Enable(vc.View);
					double h = vc.View.Measure(lv.Width, double.PositiveInfinity).Request.Height;
					vc.View.Layout(new Rectangle(0, y, lv.Width, h));
					Dump(vc.View, depth + 1, x0, y0);
					y += h;
				}
				return;
			}
			foreach (Element c in ((IElementController)e).LogicalChildren)
				Dump(c, depth + 1, x0, y0);
		}

		static System.Collections.Generic.IEnumerable<Cell> ListCells(ListView lv)
		{
			ITemplatedItemsList<Cell> items = lv.TemplatedItems;
			for (int i = 0; i < items.Count; i++)
			{
				yield return items[i];
				// With grouping on, each item is a group header followed by that group's cells.
				if (lv.IsGroupingEnabled)
					foreach (Cell c in items.GetGroup(i))
						yield return c;
			}
		}

		/// <summary>Delivers a touch to the innermost visible view at the point that takes taps.</summary>
		static void Tap(Element e, double x, double y)
		{
			View hit = null;
			// Find keeps the last match in depth-first order, so an inner view replaces its
			// ancestors. First() cannot fail on a found view, because Find only picks views that
			// have a tap recognizer.
			Find(e, x, y, 0, 0, ref hit);
			TapGestureRecognizer tgr = hit?.GestureRecognizers.OfType<TapGestureRecognizer>().First();
			if (tgr == null)
				Console.WriteLine("tap: nothing at " + x + "," + y);
			else
				tgr.SendTapped(hit);
		}

		static void Find(Element e, double x, double y, double x0, double y0, ref View hit)
		{
			if (e is VisualElement ve)
			{
				// An invisible or input-transparent element blocks its whole subtree. A point
				// exactly on an edge counts as inside.
				if (!ve.IsVisible || ve.InputTransparent)
					return;
				x0 += ve.X; y0 += ve.Y;
				if (x < x0 || y < y0 || x > x0 + ve.Width || y > y0 + ve.Height)
					return;
				if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
					hit = v;
			}
			foreach (Element c in ((IElementController)e).LogicalChildren)
				Find(c, x, y, x0, y0, ref hit);
		}
	}
}
