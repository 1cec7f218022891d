using UnityEngine;

public static partial class Scene
{
	/// <summary>The menu's upgrade page (UIMenu._upgradeMenuPanelGO): off screen at x 1000 until shown.</summary>
	public static GameObject menuUpgradePanel { get; private set; }

	/// <summary>
	/// The main menu (UIMenu, J1): opened by the bottom menu button (State.MainMenu). Its panel
	/// holds the album, shop, handbook, settings, upgrades, video poop and sub-menu buttons and the
	/// close button; the background and the mask show with it. Hidden until shown.
	/// </summary>
	static void BuildMenu()
	{
		UIMenu menu = Obj("UIMenu", uiRoot).AddComponent<UIMenu>();
		GameObject go = menu.gameObject;

		menu._gameMenuBGGO = Obj("MenuBG", go, 0f, 0f, typeof(UISprite));
		menu._gameMenuMaskGO = Obj("MenuMask", go, 0f, 0f, typeof(UISprite));
		GameObject panel = Panel(menu);

		// One button a line, down from the top of the panel.
		menu._itemGrid = ScrollGrid(panel, 400f, 120f, out menu._scrollView);
		GameObject grid = menu._itemGrid.gameObject;

		Button(grid, "AlbumButton", menu, "OnAlbumClick");
		GameObject shop = Button(grid, "ShopButton", menu, "OnShopClick");
		menu._shopIndicatorGO = Obj("ShopIndicator", shop, 60f, 40f, typeof(UISprite));
		menu._shopIndicatorGO.SetActive(false);
		GameObject handbook = Button(grid, "HandbookButton", menu, "OnHandbookClick");
		menu._handbookIndicatorGO = Obj("HandbookIndicator", handbook, 60f, 40f, typeof(UISprite));
		menu._handbookIndicatorGO.SetActive(false);
		Button(grid, "SettingsButton", menu, "OnSettingsClick");
		Button(grid, "UpgradeButton", menu, "OnShowUpgradeClick");
		GameObject poop = Button(grid, "VideoPoopButton", menu, "OnPoopClick");
		menu._videoPoopBg = poop.AddComponent<UISprite>();
		menu._videoPoopIcon = Obj("VideoPoopIcon", poop, -60f, 0f, typeof(UISprite)).GetComponent<UISprite>();
		menu._videoPoopLabel = Label(poop, "VideoPoopLabel", "Video Poop");
		menu._videoRewardIndicatorGO = Obj("VideoRewardIndicator", poop, 60f, 40f, typeof(UISprite));
		menu._videoRewardIndicatorGO.SetActive(false);
		Button(grid, "SubMenuButton", menu, "OnShowSubPanelsClick");
		Button(panel, "CloseButton", menu, "OnHideClick", 300f, 500f);

		// The upgrade page sits beside the menu, off screen; Scene.Upgrades fills it.
		menuUpgradePanel = Obj("UpgradePanel", go, 1000f, 0f);
		menu._upgradeMenuPanelGO = menuUpgradePanel;

		menu._gameMenuBGGO.SetActive(false);
		menu._gameMenuMaskGO.SetActive(false);
		panel.SetActive(false);
		Fill(menu);
	}
}
