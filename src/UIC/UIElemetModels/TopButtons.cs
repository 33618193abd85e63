using UIC.AppWindows;
using Xamarin.Forms;

namespace UIC.UIElemetModels
{
	/// <summary>Creates the views of element models in a group.</summary>
	public abstract partial class UIElemetModelsViewCreator
	{
		public IGroup RootGroup;
	}
}

namespace UIC.UIElemetModels.TopButtons
{
	/// <summary>An item of a toolbar that takes its width from what is left, in priority order.</summary>
	public interface ITopPanelItem
	{
		/// <summary>Takes the item's width from width and shows the item when it fits; else hides it.</summary>
		bool ITopPanelItem_UpdateWidthPull(ref double width);
	}

	/// <summary>What the toolbar buttons are made with.</summary>
	public partial class TopButtonsParams
	{
		public AppWindow OwnerAppWindow;
		public int _LocalToolBarButtonSize = Dimentions.ToolBarButtonSize;
		public int _LocalToolBarButtonDiv = Dimentions.ToolBarButtonDiv;

		public TopButtonsParams(object owner, bool bSmall, AppWindow wnd)
		{
			OwnerAppWindow = wnd;
		}
	}

	/// <summary>A square toolbar button (its image is a blank placeholder), added to the group.</summary>
	public class TopButtonBase : ITopPanelItem
	{
		public Button View = new Button { WidthRequest = Dimentions.ToolBarButtonSize, HeightRequest = Dimentions.ToolBarButtonSize };
		protected TopButtonsParams Params;

		public TopButtonBase(UIElemetModelsViewCreator creator, IGroup parent, TopButtonsParams p, string name = null)
		{
			Params = p;
			View.StyleId = name ?? GetType().Name;
			parent.AddChild(View);
		}

		public void SetFocusable(bool b)
		{
			View.IsTabStop = b;
		}

		/// <summary>The button shows in every menu and video mode; the width alone hides it.</summary>
		public virtual void OnUpdateVisible(ELeftPanelMode mode, EVideoPanelMode videoMode)
		{
		}

		public bool ITopPanelItem_UpdateWidthPull(ref double width)
		{
			View.IsVisible = width >= View.WidthRequest;
			if (View.IsVisible)
				width -= View.WidthRequest;
			return View.IsVisible;
		}

		public virtual void OnDestroy()
		{
		}
	}

	public class VodOsdToolbarTopButtonBackButton : TopButtonBase
	{
		public VodOsdToolbarTopButtonBackButton(UIElemetModelsViewCreator c, IGroup g, TopButtonsParams p) : base(c, g, p) { }
	}

	public class TopButtonLock : TopButtonBase
	{
		public TopButtonLock(UIElemetModelsViewCreator c, IGroup g, TopButtonsParams p) : base(c, g, p) { }
	}

	public class TopButtonRightDescription : TopButtonBase
	{
		public TopButtonRightDescription(UIElemetModelsViewCreator c, IGroup g, TopButtonsParams p, TopButtonLock lockButton) : base(c, g, p) { }
	}

	public class TopButtonChannelContextMenu : TopButtonBase
	{
		public TopButtonChannelContextMenu(UIElemetModelsViewCreator c, IGroup g, TopButtonsParams p) : base(c, g, p) { }
	}
}
