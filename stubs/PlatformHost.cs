// Stand-in for the Xamarin.Forms platform host (the Android/Windows renderers that no registry here serves):
// platform services, device info, system resources, a main-thread queue, timers and a plain text measure.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs
{
	public class PlatformHost : IPlatformServices
	{
		static readonly ConcurrentQueue<Action> _Queue = new ConcurrentQueue<Action>();
		static int _MainThreadId;

		/// <summary>Installs the stand-in platform; the calling thread becomes the main thread.</summary>
		public static void Start()
		{
			_MainThreadId = Environment.CurrentManagedThreadId;
			Device.PlatformServices = new PlatformHost();
			Device.Info = new StubDeviceInfo();
			DependencyService.Register<ISystemResourcesProvider, StubResources>();
		}

		static readonly PropertyInfo _PlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		/// <summary>Shows a page as the platform does: each element on it, and each added later, gets its
		/// (invisible) renderer, which lets Xamarin.Forms measure and lay it out.</summary>
		public static void Show(Page page)
		{
			Enable(page);
			page.DescendantAdded += (s, e) => Enable(e.Element);
		}

		public static void Enable(Element e)
		{
			if (e is VisualElement ve)
				_PlatformEnabled.SetValue(ve, true);
			foreach (Element c in ((IElementController)e).LogicalChildren)
				Enable(c);
		}

		/// <summary>Runs the queued main-thread calls in order, until none is left (at most 10000
		/// calls).</summary>
		public static void Pump()
		{
			for (int i = 0; i < 10000 && _Queue.TryDequeue(out Action a); i++)
				a();
		}

		public bool IsInvokeRequired => Environment.CurrentManagedThreadId != _MainThreadId;
		public string RuntimePlatform => "Stub";
		public OSAppTheme RequestedTheme => OSAppTheme.Dark;

		public void BeginInvokeOnMainThread(Action action) { _Queue.Enqueue(action); }
		public Ticker CreateTicker() { return new StubTicker(); }
		public Assembly[] GetAssemblies() { return AppDomain.CurrentDomain.GetAssemblies(); }
		public string GetHash(string input) { return input.GetHashCode().ToString("x"); }
		public string GetMD5Hash(string input) { return GetHash(input); }
		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
				case NamedSize.Micro: return 10;
				case NamedSize.Small: return 12;
				case NamedSize.Large: return 20;
				default: return 14;
			}
		}
		public Color GetNamedColor(string name) { return Color.Default; }
		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) { return Task.FromResult<Stream>(new MemoryStream()); }
		public IIsolatedStorageFile GetUserStoreForApplication() { throw new NotSupportedException(); }
		public void OpenUriAction(Uri uri) { }
		public void QuitApplication() { }

		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Timer t = null;
			t = new Timer(_ => BeginInvokeOnMainThread(() => { if (!callback()) t.Dispose(); }), null, interval, interval);
		}

		/// <summary>Text is measured by a plain rule: each character is 0.6 of the font size wide,
		/// a line is 1.2 font sizes high, and text wraps at the width constraint.</summary>
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
		{
			string text = null;
			double font = 14;
			if (view is Label l) { text = l.Text; font = l.FontSize > 0 ? l.FontSize : 14; }
			else if (view is Button b) { text = b.Text; font = b.FontSize > 0 ? b.FontSize : 14; }
			else if (view is Entry e) { text = e.Text ?? e.Placeholder ?? ""; font = e.FontSize > 0 ? e.FontSize : 14; }
			if (text == null)
				return new SizeRequest(new Size(0, 0));
			double w = text.Length * font * 0.6;
			int lines = 1;
			if (!double.IsInfinity(widthConstraint) && widthConstraint > 0 && w > widthConstraint)
			{
				lines = (int)Math.Ceiling(w / widthConstraint);
				w = widthConstraint;
			}
			return new SizeRequest(new Size(w, lines * font * 1.2));
		}

		class StubTicker : Ticker
		{
			Timer _Timer;
			protected override void EnableTimer() { _Timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16); }
			protected override void DisableTimer() { _Timer?.Dispose(); _Timer = null; }
		}
	}

	/// <summary>Stand-in for the device's screen facts.</summary>
	public class StubDeviceInfo : DeviceInfo
	{
		public override Size PixelScreenSize => new Size(1920, 1080);
		public override Size ScaledScreenSize => PixelScreenSize;
		public override double ScalingFactor => 1;
	}

	/// <summary>Stand-in for the platform's system resources (the default styles).</summary>
	public class StubResources : ISystemResourcesProvider
	{
		public IResourceDictionary GetSystemResources() { return new ResourceDictionary(); }
	}
}
