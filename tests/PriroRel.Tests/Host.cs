using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms keeps its platform in static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriroRel.Tests
{
	/// <summary>Starts the program as example/ does: stand-in platform, device data, Application.</summary>
	static class Host
	{
		public static PriroRel.App Start(double width, double height, params string[] dataLines)
		{
			Stubs.PlatformHost.Start();
			string path = System.IO.Path.GetTempFileName();
			System.IO.File.WriteAllLines(path, dataLines.Length > 0 ? dataLines : new[] { "channel 1 DVB 1920x1080 100 - One" });
			Stubs.TvDevice.Current = Stubs.TvDevice.Load(path);
			PriroRel.App app = new PriroRel.App();
			Stubs.PlatformHost.Show(app.MainPage);
			Resize(app, width, height);
			return app;
		}

		public static void Resize(PriroRel.App app, double width, double height)
		{
			app.MainPage.Layout(new Rectangle(0, 0, width, height));
			Settle(app);
		}

		/// <summary>Runs the queued calls and lays out again, as the platform's next frame does.</summary>
		public static void Settle(PriroRel.App app)
		{
			Stubs.PlatformHost.Pump();
			app.MainPage.Layout(app.MainPage.Bounds);
			Stubs.PlatformHost.Pump();
		}

		public static VisualElement Find(Element e, string id)
		{
			if (e is VisualElement v && v.StyleId == id)
				return v;
			return ((IElementController)e).LogicalChildren.Select(c => Find(c, id)).FirstOrDefault(f => f != null);
		}

		public static Rectangle AbsBounds(VisualElement v)
		{
			Rectangle r = v.Bounds;
			for (Element p = v.Parent; p is VisualElement pv; p = p.Parent)
				r = r.Offset(pv.X, pv.Y);
			return r;
		}
	}
}
