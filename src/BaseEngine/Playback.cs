namespace BaseEngine
{
	public partial struct GraphID
	{
		/// <summary>The graph the UI shows now: the main window's player (index 0).</summary>
		public bool IsCurrent => Index == 0;

		/// <summary>This device has no separate media player graph.</summary>
		public bool IsMediaPlayer => false;

		public int UnsafeID => Index;
	}

	/// <summary>The kind of surface a player draws on.</summary>
	public enum EVideoPanelOfPlayerType
	{
		Default,
		WpfOpenglView,
		AndroidVlcView,
	}

	/// <summary>The player's side of a surface: told when the surface goes and when a frame may show.</summary>
	public interface IMySurfaceEvents
	{
		void ISourceEvents_Destroy();
		bool ISourceEvents_IsRecreateSurfaceEveryTime();
		void ISourceEvents_PossibleFirstFrame();
	}

	/// <summary>Where and how large the picture is drawn on a surface, in pixels of the surface.</summary>
	public class MyLayoutInterfaceLayoutParams
	{
		public int LeftPx, TopPx, WidthPx, HeightPx;
		public float UiZoom;
		public float ChannelZoom;
		public bool bFocrceUpdate;
		public bool bNeedToForegroundInWPF;
		public BaseTypes.Ratio Ratio;
		public int ShiftX, ShiftY;
	}

	/// <summary>A surface as handed to the player.</summary>
	public class MySurfaceWrapper
	{
		public object Surface;
	}

	/// <summary>The surface's layout API, available once the native surface exists.</summary>
	public interface IMyLayoutInterface
	{
		IMySurfaceEvents GetMySurfaceEventsReceiver();
		void SetMySurfaceEventsReceiver(IMySurfaceEvents receiver);
		EVideoPanelOfPlayerType GetSurfaceType();
		void BeforeDestroy();
		void MyLayout2(MyLayoutInterfaceLayoutParams l);
	}

	/// <summary>What the engine calls on the panel it plays into.</summary>
	public interface IVideoPanelOfPlayer
	{
		void IVideoPanelOfPlayer_OnPlayerEngineConnect(EVideoPanelOfPlayerType type, IMySurfaceEvents receiver);
		void IVideoPanelOfPlayer_OnPlayerEngineDisconnect();
	}

	/// <summary>An engine: it runs the graphs (players) of the program.</summary>
	public interface IBaseEngine
	{
		Graph Engine_GetGraphOrCurrent(GraphID id);
	}

	/// <summary>One player of an engine.</summary>
	public class Graph
	{
		public GraphID ID;

		/// <summary>The channel this graph records, or null.</summary>
		public BaseTypes.Channel IsAnyRecordingInGraph()
		{
			Stubs.TvDevice.DeviceChannel dc = Stubs.TvDevice.Current.CurrentChannel;
			return dc != null && dc.Recording ? CPC.Engines.CurrentChannelStore.GetChannel(dc) : null;
		}
	}
}
