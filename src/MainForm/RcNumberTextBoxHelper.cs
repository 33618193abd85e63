using System;
using System.Collections.Generic;
using CPC.Engines;
using FrameworkConverter;
using PriroRel.FtvAppWindows;
using UIC.Helpers;
using Xamarin.Forms;

namespace PriroRel.MainForm
{
	/// <summary>
	/// The channel number typed with the digit keys: the keypad hint shows while digits come, and
	/// Center or a pause takes the number and plays that channel; Escape or Back drops it.
	/// </summary>
	public class RcNumberTextBoxHelper
	{
		/// <summary>The letters each digit key types, as printed on a phone keypad.</summary>
		public static readonly Dictionary<MyKeycode, string> g_DigitKeyLetters = new Dictionary<MyKeycode, string>
		{
			{ MyKeycode.KEY_0, " " },
			{ MyKeycode.KEY_1, ".," },
			{ MyKeycode.KEY_2, "abc" },
			{ MyKeycode.KEY_3, "def" },
			{ MyKeycode.KEY_4, "ghi" },
			{ MyKeycode.KEY_5, "jkl" },
			{ MyKeycode.KEY_6, "mno" },
			{ MyKeycode.KEY_7, "pqrs" },
			{ MyKeycode.KEY_8, "tuv" },
			{ MyKeycode.KEY_9, "wxyz" },
		};

		static readonly TimeSpan TakeAfterPause = TimeSpan.FromSeconds(3);

		AppWindowForms _Owner;
		RcNumberToolTipPanel _ToolTip;
		string _Number = "";
		int _Typed;

		public RcNumberTextBoxHelper(AppWindowForms owner)
		{
			_Owner = owner;
		}

		/// <summary>The digits typed so far.</summary>
		public string Number => _Number;

		public bool OnKeyPress(UICKeyEventArgs args)
		{
			if (args.Key >= MyKeycode.KEY_0 && args.Key <= MyKeycode.KEY_9)
			{
				if (args.bIsDown)
				{
					_Number += args.Key - MyKeycode.KEY_0;
					ShowToolTip();
					int typed = ++_Typed;
					Device.StartTimer(TakeAfterPause, () =>
					{
						if (typed == _Typed && _Number.Length > 0)
							TakeNumber();
						return false;
					});
				}
				return true;
			}
			if (_Number.Length == 0)
				return false;
			if (args.Key == MyKeycode.DpadCenter)
			{
				if (!args.bIsDown)
					TakeNumber();
				return true;
			}
			if (args.Key == MyKeycode.Escape || args.Key == MyKeycode.Back)
			{
				if (!args.bIsDown)
				{
					_Number = "";
					HideToolTip();
				}
				return true;
			}
			return false;
		}

		/// <summary>Hides the hint and plays the channel with the typed number.</summary>
		public int TakeNumber()
		{
			int number = int.Parse(_Number);
			_Number = "";
			HideToolTip();
			CurrentChannelStore.UI_SetChannelByNumber(number);
			return number;
		}

		void ShowToolTip()
		{
			if (_ToolTip != null)
				return;
			PanelsLayoutManagerForms layout = (PanelsLayoutManagerForms)_Owner.PanelsLayout;
			LeftMenuAndOsdLayoutManager place = layout._LeftMenuAndOsdLayoutManager;
			_ToolTip = new RcNumberToolTipPanel();
			_ToolTip.Container = new ViewContainer(layout.RootLayout, place.VideoColumn, place.VideoRow);
			_ToolTip.Container.Show(_ToolTip.Create());
		}

		void HideToolTip()
		{
			if (_ToolTip == null)
				return;
			_ToolTip.Container.Remove(_ToolTip.PopLastView());
			_ToolTip = null;
		}
	}
}
