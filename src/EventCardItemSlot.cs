using UnityEngine;

/// <summary>
/// Event card item slot.
/// </summary>
public class EventCardItemSlot : MonoBehaviour
{
	public GameObject faceUpGO;
	public GameObject faceDownGO;
	public Transform imageHolder;
	public GameEventType eventType;

	private UISprite _cardBG;

	/// <summary>
	/// Gets the item data.
	/// </summary>
	/// <value>The item data.</value>
	public EventData itemData { get; private set; }

	private void Awake() {
		_cardBG = GetComponent<UISprite>();
	}

	/// <summary>
	/// Sets the item.
	/// </summary>
	/// <param name="item">Item.</param>
	public void SetItem(EventData item)
	{
		itemData = item;
	}

	/// <summary>
	/// Passing false shows the back. The image is re-parented under the face-up side in either
	/// case.
	/// </summary>
	public void FaceUpCard(bool isSHown = true)
	{
		imageHolder.parent = faceUpGO.transform;
		imageHolder.localPosition = Vector3.zero;

		faceUpGO.SetActive(isSHown);
		faceDownGO.SetActive(!isSHown);

		// FaceUpCard can run before Awake, so the background is fetched again here.
		if (_cardBG == null) {
			_cardBG = GetComponent<UISprite>();
		}

		// Bad events show on a gray background once revealed; the back and good cards stay white.
		if (isSHown && !itemData.eventAlignment) {
			float grayValue = 0.8f;
			_cardBG.color = new Color(grayValue, grayValue, grayValue);
		}
		else {
			_cardBG.color = Color.white;
		}
	}

	public void EventCardPressed()
	{
		// Only a face-down card reacts, so a second press after the reveal does nothing.
		if (faceDownGO.activeInHierarchy)
		{
			UIEvent.instance.RevealCards(this);
		}
	}
}
