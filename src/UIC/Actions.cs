using System;
using System.Collections.Generic;

namespace UIC.Actions
{
	/// <summary>The commands that buttons, menus and keys run.</summary>
	public enum EAction
	{
		CallVolumeInc,
		CallVolumeDec,
		OSD_Volume_Mute,
		ZoomInc,
		ZoomDec,
		SwitchToGuide,
		Options,
		TeleText,
	}

	/// <summary>Runs an action through the handler that the part owning it registered.</summary>
	public class ActionsManager
	{
		public static ActionsManager _m = new ActionsManager();

		Dictionary<EAction, Action> _Handlers = new Dictionary<EAction, Action>();

		public void Register(EAction action, Action handler)
		{
			_Handlers[action] = handler;
		}

		/// <summary>False when no part handles the action.</summary>
		public bool Execute(EAction action)
		{
			if (!_Handlers.TryGetValue(action, out Action handler))
				return false;
			handler();
			return true;
		}
	}
}
