using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Event panel.
/// </summary>
public class UIEvent : MonoBehaviour {
	public GameObject eventGO;
	public GameObject prefabEventCard;
	public GameObject eventMaskGO;
	public Transform cardHolderTF;
	public UILabel eventTitle;
	public UIGrid eventGrid;

	public List<EventCardItemSlot> eventCards = new List<EventCardItemSlot>();
	private List<EventCardItemSlot> selectedEventCards = new List<EventCardItemSlot>();

	/// <summary>
	/// Sets the event cards.
	/// </summary>
	/// <param name="eventItems">Event items.</param>
	public void SetEventCards(List<EventData> eventItems)
	{
		// Cards from the last offer are first put back in the holder, so a card not offered this
		// time never stays in the grid.
		ReturnAllCards();

		FaceDownCards();

		selectedEventCards.Clear();

		// For each event item, find the matching card in the prefab
		foreach (EventData eventItem in eventItems)
		{
			// Each offered event uses the first prefab card of the same type. If two offered
			// events share a type, the card is set twice but sits in the list twice.
			foreach (EventCardItemSlot card in eventCards)
			{
				if (eventItem.eventType == card.eventType)
				{
					// Set the Item data for the cards
					card.SetItem(eventItem);
					// Parent to grid
					card.transform.parent = eventGrid.transform;
					// Face down cards
					card.FaceUpCard(false);

					// Only cards added here are revealed, and they decide the outcome.
					selectedEventCards.Add(card);

					break;
				}
			}
		}

		// Reposition grid
		eventGrid.Reposition();
	}

	private void FaceDownCards()
	{
		foreach (EventCardItemSlot card in eventCards)
		{
			card.FaceUpCard(false);
		}
	}

	private EventCardItemSlot selectedCard;

	public void RevealCards(EventCardItemSlot selectedItem)
	{
		selectedCard = selectedItem;

		// Reveal cards
		foreach (EventCardItemSlot card in selectedEventCards)
		{
			// When a jackpot is on offer and the player picked another card, the jackpot card
			// swaps positions with the picked card and becomes the selection. Any pick therefore
			// yields the jackpot.
			if(card.itemData.eventType == GameEventType.Jackpot && selectedItem.itemData.eventType != GameEventType.Jackpot) {
				SwapSelectedEventCard(selectedCard, card);
				selectedCard = card;
			}
			card.FaceUpCard(true);
		}

		// Replace the card
		iTween.MoveTo(selectedCard.gameObject, iTween.Hash("y", 20, "isLocal", true, "time", 0.5f, "easeType", "easeOutElastic", "ignoretimescale", true));
		// This tween only waits one second. Then SetEvent runs with selectedCard, after the reveal
		// animation has had time to play.
		iTween.ValueTo(gameObject, iTween.Hash ("from", 0, "to", 1, "time",1, "onupdate", "dummy", "ignoretimescale", true, "oncomplete", "SetEvent"));
	}

	private void SwapSelectedEventCard(EventCardItemSlot selectedEvent, EventCardItemSlot otherEvent)
	{
		Transform selectedTransform = selectedEvent.transform;
		Transform otherTransform = otherEvent.transform;
		Vector3 selectedPos = selectedTransform.localPosition;
		Vector3 otherPos = otherTransform.localPosition;

		selectedTransform.localPosition = otherPos;
		otherTransform.localPosition = selectedPos;
	}
	// Called by iTween when the reveal is over to set the event
	public void SetEvent () {
		GameEventManager.SetEvent (selectedCard.itemData);
	}

	/// <summary>
	/// Returns all the card parented to the main parent.
	/// </summary>
	public void ReturnAllCards()
    {
		// Return all the cards attached to this transform parent
		foreach (EventCardItemSlot card in eventCards)
        {
			Transform cardTF = card.transform;
			cardTF.parent = cardHolderTF;
			cardTF.localPosition = Vector3.zero;
			card.FaceUpCard(false);
        }
    }

	/// <summary>
	/// Shows the event.
	/// </summary>
	public void Toggle(bool isShown = true)
	{
		eventMaskGO.SetActive(isShown);
		eventGO.SetActive(isShown);

		if (isShown)
		{
			// Start at the top of the screen			
			eventGO.transform.localPosition = new Vector3(0, 500, 0);
			iTween.MoveTo(eventGO, iTween.Hash("y", 0, "isLocal", true, "time", 0.25f, "ignoretimescale", true));
		}
		else {
			eventGO.transform.localPosition = Vector3.zero;
		}
	}

    private static UIEvent _instance;
	public static Transform imageHolder {
		get {
			// This reads the last selected card and is only valid after RevealCards has run.
			return instance.selectedCard.imageHolder;
		}
	}
    public static UIEvent instance
    {
        get
        {
            // Lazy net.
            if (_instance == null)
            {
                // This looks up the first UIEvent in the scene. It returns null while none is
                // loaded.
                _instance = FindObjectOfType<UIEvent>();
            }

            return _instance;
        }
    }
}
