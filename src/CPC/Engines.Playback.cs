using System;
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;

namespace CPC.Engines.ProgEngine
{
	/// <summary>The engine's calls on its graphs.</summary>
	public interface IEnginePlatformApi
	{
		static IEnginePlatformApi g_EnginePlatformApi = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;

		void EnAPI_Graph_Select(GraphID id);
		void EnAPI_Graph_Close(GraphID id);
	}

	public partial class EnginePlatformApiCPCImp : IEnginePlatformApi, IBaseEngine
	{
		public delegate void VideoSizeChangedHandler(GraphID graphID, int w, int h, Ratio ratio, bool notPossibleDoubleResize);

		/// <summary>The events the player raises back to the UI.</summary>
		public class BackApi
		{
			event Action<GraphID> _InitRender;
			event VideoSizeChangedHandler _VideoSizeChanged;

			public void InitRender_AddEvent(Action<GraphID> a) { _InitRender += a; }
			public void InitRender_RemoveEvent(Action<GraphID> a) { _InitRender -= a; }
			public void VideoSizeChanged_AddEvent(VideoSizeChangedHandler h) { _VideoSizeChanged += h; }
			public void VideoSizeChanged_RemoveEvent(VideoSizeChangedHandler h) { _VideoSizeChanged -= h; }

			/// <summary>The player started rendering the channel and reports its video size.</summary>
			internal void RaisePlaying(GraphID id, Stubs.TvDevice.DeviceChannel dc)
			{
				_InitRender?.Invoke(id);
				_VideoSizeChanged?.Invoke(id, dc.VideoWidth, dc.VideoHeight, new Ratio(dc.AspectX, dc.AspectY), false);
			}
		}

		public BackApi _BackApi = new BackApi();

		/// <summary>The graph whose sound and keys the UI follows.</summary>
		public GraphID SelectedGraph;

		public void EnAPI_Graph_Select(GraphID id)
		{
			SelectedGraph = id;
		}

		/// <summary>Stops the graph's player and disconnects it from its panel.</summary>
		public void EnAPI_Graph_Close(GraphID id)
		{
			Stubs.TvDevice.Current.StopPlayback();
			Main.Engine_SetVideoPanelOfPlayer(id, null);
		}

		public Graph Engine_GetGraphOrCurrent(GraphID id)
		{
			return new Graph { ID = id };
		}
	}
}

namespace CPC.Engines
{
	public static partial class Main
	{
		public class EnginesList
		{
			public IBaseEngine GetEngineByIDOrCurrent(GraphID id)
			{
				return ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
			}
		}

		public static EnginesList Engines = new EnginesList();

		static Dictionary<int, IVideoPanelOfPlayer> _VideoPanels = new Dictionary<int, IVideoPanelOfPlayer>();

		/// <summary>Hands the graph's player the panel to play into (null: none); a new panel is connected
		/// and gets the video of the playing channel.</summary>
		public static void Engine_SetVideoPanelOfPlayer(GraphID id, IVideoPanelOfPlayer panel)
		{
			if (_VideoPanels.TryGetValue(id.Index, out IVideoPanelOfPlayer old) && old != panel && old != null)
				old.IVideoPanelOfPlayer_OnPlayerEngineDisconnect();
			_VideoPanels[id.Index] = panel;
			if (panel != null && old != panel)
			{
				panel.IVideoPanelOfPlayer_OnPlayerEngineConnect(EVideoPanelOfPlayerType.Default, null);
				ReportVideo(id);
			}
		}

		/// <summary>The player reports the playing channel's video to the UI.</summary>
		public static void ReportVideo(GraphID id)
		{
			Stubs.TvDevice.DeviceChannel dc = Stubs.TvDevice.Current.CurrentChannel;
			if (dc != null && !Stubs.TvDevice.Current.Stopped)
				ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi._BackApi.RaisePlaying(id, dc);
		}
	}

	/// <summary>The engine's log.</summary>
	public static class Log
	{
		public class EngineLog
		{
			public bool IsLogEnabled;
		}

		public static EngineLog g_EngineLog = new EngineLog();

		public static void WriteLine(string s)
		{
			if (g_EngineLog.IsLogEnabled)
				System.Diagnostics.Debug.WriteLine(s);
		}
	}
}

namespace CPC.Engines.Settings
{
	public static class EnginesSettings
	{
		/// <summary>The last picture of the previous channel stays until the new one plays.</summary>
		public static bool bSavePictureFromPreviousChannel;
	}
}

namespace CPC.Engines.MultiChannel
{
	/// <summary>A video window of a graph that plays without the engine's own surface modes.</summary>
	public interface IBaseVideoWindow
	{
		void IBaseVideoWindow_NotEngineModes_OnSetChannel(GraphID graphID, Channel ch);
	}
}

namespace PriroRel.Tools
{
	public static class Log
	{
		public static bool bEnabledLogs;
	}
}
