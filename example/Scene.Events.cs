using System;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The random event (J15): the event panel (UIEvent) that deals two face-down cards and the
	/// offer panel (UIAskForMoney) that follows the pick.
	/// </summary>
	static void BuildEvents()
	{
		BuildEventPanel();
		BuildAskForMoney();
	}

	/// <summary>
	/// UIEvent: the mask and the panel (Title, Grid) hidden until an event starts; one card per
	/// event type waits in the hidden CardHolder until it is dealt into the grid. A card (named
	/// Card&lt;type&gt;) is tapped to pick it: its back shows "?", its face the event's picture
	/// (Image, a label naming it here).
	/// </summary>
	static void BuildEventPanel()
	{
		UIEvent uiEvent = Obj("UIEvent", uiRoot).AddComponent<UIEvent>();
		GameObject go = uiEvent.gameObject;
		uiEvent.eventMaskGO = Obj("EventMask", go, 0f, 0f, typeof(UISprite));
		uiEvent.eventGO = Obj("Panel", go);
		uiEvent.eventTitle = Label(uiEvent.eventGO, "Title", "Pick a card!", 0f, 350f);
		uiEvent.eventGrid = Obj("Grid", uiEvent.eventGO, -150f, 0f, typeof(UIGrid)).GetComponent<UIGrid>();
		uiEvent.eventGrid.cellWidth = 300f;

		GameObject holder = Obj("CardHolder", go);
		uiEvent.cardHolderTF = holder.transform;
		foreach (GameEventType eventType in Enum.GetValues(typeof(GameEventType)))
		{
			GameObject cardGO = Obj("Card" + eventType, holder);
			cardGO.AddComponent<UISprite>();
			EventCardItemSlot card = cardGO.AddComponent<EventCardItemSlot>();
			card.eventType = eventType;
			card.faceUpGO = Obj("FaceUp", cardGO);
			card.faceDownGO = Obj("FaceDown", cardGO, 0f, 0f, typeof(UISprite));
			Label(card.faceDownGO, "Back", "?");
			card.imageHolder = Obj("Image", card.faceUpGO, 0f, 0f, typeof(UISprite)).transform;
			Label(card.imageHolder.gameObject, "Picture", eventType.ToString());
			Wire(cardGO, card, "EventCardPressed");
			uiEvent.eventCards.Add(card);
		}

		holder.SetActive(false);
		uiEvent.eventMaskGO.SetActive(false);
		uiEvent.eventGO.SetActive(false);
		Fill(uiEvent);
	}

	/// <summary>
	/// UIAskForMoney, the offer of the picked event: the selection panel (title, text, icon, the
	/// card's picture in Img, the video button, the coin price, and No Thanks) and the confirm
	/// panel No Thanks opens ("Are you sure?": Yes takes the free outcome, Back returns). Both
	/// hidden until shown.
	/// </summary>
	static void BuildAskForMoney()
	{
		UIAskForMoney ask = Obj("UIAskForMoney", uiRoot).AddComponent<UIAskForMoney>();
		GameObject go = ask.gameObject;
		ask.selectionMaskGO = Obj("SelectionMask", go, 0f, 0f, typeof(UISprite));
		ask.confirmMaskGO = Obj("ConfirmMask", go, 0f, 0f, typeof(UISprite));

		ask.selectionPanel = Obj("SelectionPanel", go);
		GameObject panel = ask.selectionPanel;
		ask.bgTF = Obj("Background", panel).transform;
		ask.bgSprite = Obj("BackgroundSprite", ask.bgTF.gameObject, 0f, 0f, typeof(UISprite)).GetComponent<UISprite>();
		ask.titleText = Label(panel, "Title", string.Empty, 0f, 450f);
		ask.reasonForMoney = Label(panel, "Reason", string.Empty, 0f, 380f);
		ask.displayIcon = Obj("Icon", panel, -150f, 450f, typeof(UISprite)).GetComponent<UISprite>();
		ask.imgGO = Obj("Img", panel, 0f, 250f);
		ask.buttonTF = Obj("Buttons", panel).transform;
		GameObject buttons = ask.buttonTF.gameObject;
		GameObject watch = Button(buttons, "WatchVideoButton", ask, "WatchVideo", 0f, 0f);
		ask.freeText = Label(watch, "Label", string.Empty);
		ask.moneyText = Label(buttons, "PriceLabel", string.Empty, 0f, -120f);
		Label(Button(buttons, "NoThanksButton", ask, "ShowConfirm", 0f, -240f), "Label", "No Thanks");

		ask.confirmPanel = Obj("ConfirmPanel", go);
		Label(ask.confirmPanel, "Question", "Are you sure?", 0f, 100f);
		Label(Button(ask.confirmPanel, "YesButton", ask, "Cancel", -150f, -100f), "Label", "Yes");
		Label(Button(ask.confirmPanel, "BackButton", ask, "HideConfirmPanel", 150f, -100f), "Label", "Back");

		ask.selectionMaskGO.SetActive(false);
		ask.confirmMaskGO.SetActive(false);
		ask.selectionPanel.SetActive(false);
		ask.confirmPanel.SetActive(false);
		Fill(ask);
	}
}
