using UnityEngine;

public static partial class Scene
{
	/// <summary>Width of a picture's cell in the album and the handbook: one picture on screen at a time.</summary>
	const float PICTURE_CELL = 800f;

	/// <summary>
	/// The pictures (J9-J11): the share panel a selfie opens (UIShare, ShareController), the album
	/// (UIAlbum) and the handbook (UIHandbook), each hidden off screen until shown, with their
	/// slot prefabs. The screenshot camera itself is built with the main camera.
	/// </summary>
	static void BuildPictures()
	{
		BuildShare();
		BuildAlbum();
		BuildHandbook();
	}

	/// <summary>
	/// The share panel (UIRoot/UIShare/Panel): the picture just taken and its Share, Save and Close
	/// buttons (ShareController). UIShare moves itself to (-1000, -3000) when hidden.
	/// </summary>
	static void BuildShare()
	{
		GameObject go = Obj("UIShare", uiRoot, -1000f, -3000f);
		UIShare share = go.AddComponent<UIShare>();
		ShareController controller = go.AddComponent<ShareController>();
		GameObject panel = Panel(share);
		Set(share, "_sharePanelGO", panel);
		UITexture picture = Obj("Picture", panel, 0f, 150f).AddComponent<UITexture>();
		picture.width = picture.height = 500;
		Set(share, "_screenShot", picture);
		Button(panel, "ShareButton", controller, "ShareButtonPressed", -200f, -250f);
		Button(panel, "SaveButton", controller, "SaveButtonPressed", 0f, -250f);
		Button(panel, "CloseButton", controller, "CloseSharePressed", 200f, -250f);
		panel.SetActive(false);
		Fill(share);
	}

	/// <summary>
	/// The album (UIRoot/UIAlbum/Panel): a strip of pictures centred one at a time, the "n/total"
	/// counter, the arrows, share, delete and close. Off screen at (1000, -2000) until shown.
	/// </summary>
	static void BuildAlbum()
	{
		UIAlbum album = Obj("UIAlbum", uiRoot, 1000f, -2000f).AddComponent<UIAlbum>();
		GameObject panel = PicturesPanel(album, "AlbumSlot", typeof(UIAlbumSlot));
		Button(panel, "ShareButton", album, "OnShareClick", -150f, -350f);
		Button(panel, "DeleteButton", album, "OnDeleteClick", 150f, -350f);
		panel.SetActive(false);
		Fill(album);
	}

	/// <summary>
	/// The handbook (UIRoot/UIHandbook/Panel): one tip at a time with its text and "NEW" mark,
	/// the counter, the arrows and close. Off screen at (-2000, 0) until shown.
	/// </summary>
	static void BuildHandbook()
	{
		UIHandbook handbook = Obj("UIHandbook", uiRoot, -2000f, 0f).AddComponent<UIHandbook>();
		GameObject panel = PicturesPanel(handbook, "HandbookSlot", typeof(UIHandbookSlot));
		handbook.newLabel = Label(panel, "NewLabel", "NEW", 150f, 300f).gameObject;
		handbook.newLabel.SetActive(false);
		handbook.descriptionLabel = Label(panel, "Description", string.Empty, 0f, -280f);
		panel.SetActive(false);
		Fill(handbook);
	}

	/// <summary>
	/// What the album and the handbook share: the panel with its scroll view and grid (centring on
	/// a child), the slot prefab (a picture, tappable as it is dragged), the arrows, the counter
	/// and the close button. Returns the panel.
	/// </summary>
	static GameObject PicturesPanel(UIAlbum album, string slotName, System.Type slotType)
	{
		GameObject panel = Panel(album);

		GameObject scroll = Obj("ScrollView", panel, 0f, 100f, typeof(UIPanel), typeof(UIScrollView));
		UIGrid grid = Obj("Grid", scroll, 0f, 0f, typeof(UICenterOnChild)).AddComponent<UIGrid>();
		grid.cellWidth = PICTURE_CELL;
		album.slotGrid = grid;

		GameObject slot = Obj(slotName);
		UITexture texture = slot.AddComponent<UITexture>();
		((UIAlbumSlot)slot.AddComponent(slotType))._textureSprite = texture;
		Box(slot, 350f, 350f);
		album.slotPrefab = Engine.Prefab(slot);

		album.leftArrowGO = Button(panel, "LeftArrow", album, "OnLeftClick", -300f, 100f);
		album.rightArrowGO = Button(panel, "RightArrow", album, "OnRightClick", 300f, 100f);
		album.pictureCountLabel = Label(panel, "PictureCount", string.Empty, 0f, -180f);
		Button(panel, "CloseButton", album, "OnHideClick", 300f, 500f);
		return panel;
	}
}
