/*
 * Builds the guide list's toolbar and switches it between a search button and a hidden text box;
 * the box's text changes, Enter and focus are handed to the owning list panel. EnableSearchMode
 * shows the box, and OnBackPressed hides it, clears the text and lets the owner restore the list.
 * Each one then moves focus to whichever of the two controls is shown.
 */
using PriroRel.FtvAppWindows;
using PriroRel.MyViews;
using Xamarin.Forms;

namespace PriroRel.UIEpg
{
	/// <summary>The guide list's toolbar: the clock, the search and menu buttons, and the search text
	/// box that search mode shows in place of the search button.</summary>
	internal class EpgPanelToolbar : EpgPanelToolbarBase
	{
		readonly EpgListPanel _Owner;
		readonly NativeEntry _SearchText;
		readonly TextButtonView _SearchButton = new TextButtonView { StyleId = "Search" };
		readonly TextButtonView _MenuButton = new TextButtonView { StyleId = "Menu" };

		public EpgPanelToolbar(StackLayout parent, EpgListPanel owner) : base(owner.OwnerAppWindow)
		{
			_Owner = owner;
			_SearchText = new NativeEntry(OwnerAppWindow) { StyleId = "SearchText", IsVisible = false, WidthRequest = 200 };
			_SearchText.TextChanged += (s, e) => owner.ISearchTextPanelOwner_OnTextChanged(e.NewTextValue);
			_SearchText.Completed += (s, e) => owner.ISearchTextPanelOwner_OnEnterKey(_SearchText.Text);
			_SearchText.Focused += (s, e) => owner.ISearchTextPanelOwner_OnTextBoxPanelFocus();
			_MyMainLayoutGroup.AddChild(_SearchText);
			_SearchButton.Text = CPC.Loc.g.GetString("Search");
			_SearchButton.IsVisible = owner.ISearchTextPanelOwner_IsNeedSearchButton();
			_SearchButton._FormsMyControlHelper.Click += EnableSearchMode;
			_MyMainLayoutGroup.AddChild(_SearchButton);
			_MenuButton.Text = CPC.Loc.g.GetString("Menu");
			_MenuButton._FormsMyControlHelper.Click += owner.IEpgPanelCommands_Menu;
			_MyMainLayoutGroup.AddChild(_MenuButton);
			parent.Children.Add(_MainLayout);
		}

		/// <summary>
		/// Search mode is kept only as the box's visibility, so no separate flag can disagree with
		/// it.
		/// </summary>
		bool IsSearchMode => _SearchText.IsVisible;

		public void RequestFocus()
		{
			((AppWindowForms)OwnerAppWindow).FocusManager.DoRequestFocus(IsSearchMode ? _SearchText : _SearchButton);
		}

		public void EnableSearchMode()
		{
			_SearchText.IsVisible = true;
			_SearchButton.IsVisible = false;
			RequestFocus();
		}

		/// <summary>Back leaves search mode: the list goes back to the event running now.</summary>
		public bool OnBackPressed()
		{
			if (!IsSearchMode)
				return false;
			_SearchText.IsVisible = false;
			// The button comes back only if the owner still wants it, so it may stay hidden after
			// leaving search.
			_SearchButton.IsVisible = _Owner.ISearchTextPanelOwner_IsNeedSearchButton();
			// When the box held text, clearing it fires TextChanged, so the owner hears an empty
			// search before AfterSearch.
			_SearchText.Text = "";
			_Owner.AfterSearch();
			RequestFocus();
			return true;
		}
	}
}
