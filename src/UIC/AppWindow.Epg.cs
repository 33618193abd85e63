using BaseTypes;

namespace ChList
{
	/// <summary>An item of the channel list: a channel or a group of channels.</summary>
	public class Node
	{
		public enum EType
		{
			CHANNEL,
			GROUP,
		}

		public EType Type;
		public Channel0 Channel;

		public Node(EType type, Channel0 channel)
		{
			Type = type;
			Channel = channel;
		}
	}
}

namespace CPC.Engines
{
	/// <summary>What a switch to a channel list item plays.</summary>
	public class SetChannelParams
	{
		public global::ChList.Node Node;
		public bool bForcePlay;

		public SetChannelParams(global::ChList.Node node, bool bForcePlay)
		{
			Node = node;
			this.bForcePlay = bForcePlay;
		}
	}

	public static partial class CurrentChannelStore
	{
		/// <summary>The channel playing now, as a switch to it.</summary>
		public static SetChannelParams CurrentPlaybackChannelParams => new SetChannelParams(new global::ChList.Node(global::ChList.Node.EType.CHANNEL, UI_GetCurrent_Channel()), false);
	}
}

namespace UIC.AppWindows
{
	/// <summary>The menu a side-menu page shows.</summary>
	public enum EMenuMode
	{
		EPG_GRID,
	}

	/// <summary>Where the window's channel list stands.</summary>
	public class UIChListState
	{
		/// <summary>The list's current item: the channel playing now.</summary>
		public ChList.Node CurrentNode
		{
			get
			{
				Channel ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
				return ch == null ? null : new ChList.Node(ChList.Node.EType.CHANNEL, ch);
			}
		}
	}

	public partial class LeftMenuPanelManager
	{
		/// <summary>What the side menu's page was opened with.</summary>
		public MenuPanelInitParams InitParams { get; private set; }

		public void SetMode(ELeftPanelMode mode, MenuPanelInitParams imps)
		{
			LeftPanelMode = mode;
			InitParams = imps;
			OnChangeMenuMode?.Invoke(mode);
		}
	}

	public abstract partial class AppWindow
	{
		public UIChListState UIChListState = new UIChListState();

		/// <summary>Opens the side menu's page for the mode; bPlayOnly: the switch stops no playback.</summary>
		public void IUIMainApi_SwitchMode(ELeftPanelMode mode, bool bPlayOnly, MenuPanelInitParams imps)
		{
			LeftMenuPanelManager.SetMode(mode, imps);
		}
	}
}

namespace UIC
{
	public partial class DisplayState
	{
		public enum ESizeMode
		{
			Normal,
			/// <summary>A low screen (under 450 units high).</summary>
			Small,
		}

		public ESizeMode SizeMode => ScreenHeightDip < 450f ? ESizeMode.Small : ESizeMode.Normal;
	}
}

namespace UIC.LeftMenuPages
{
	public partial class LeftMenuPageModelContext
	{
		/// <summary>The saved state, the creator of the page's views and the window.</summary>
		public class ContextParams
		{
			public UIElemetModels.MyBundle State;
			public UIElemetModels.UIElemetModelsViewCreator Creator;
			public AppWindows.AppWindow OwnerAppWindow;

			public ContextParams(UIElemetModels.MyBundle state, UIElemetModels.UIElemetModelsViewCreator creator, AppWindows.AppWindow wnd)
			{
				State = state;
				Creator = creator;
				OwnerAppWindow = wnd;
			}
		}

		public readonly ContextParams Params;

		public LeftMenuPageModelContext()
		{
		}

		public LeftMenuPageModelContext(ContextParams p)
		{
			Params = p;
		}
	}
}

namespace UIC.UIElemetModels
{
	public abstract partial class UIElemetModelsViewCreator
	{
		public abstract Epg.BaseEpgEventsListView CreateEpgEventsListView(Epg.EpgListModel model, AppWindows.AppWindow wnd);
	}
}

namespace CPC.PlatformDepended
{
	/// <summary>The platforms as the client names them.</summary>
	public static class ClientPlatform
	{
		public const Customization.GlobalCPC.EPlatform Browser = Customization.GlobalCPC.EPlatform.Browser;
	}
}
