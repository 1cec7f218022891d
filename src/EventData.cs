using System;
using UnityEngine;

/// <summary>
/// Event data.
/// </summary>
public class EventData : DatabaseItem {

	/// <summary>
	/// Gets the event title.
	/// </summary>
	/// <value>The event title.</value>
	public string eventTitle { get; private set; }

	public bool eventAlignment { get; private set; }

    public GameEventType eventType { get; private set; }

    /// <summary>
    /// Gets the item description.
    /// </summary>
    /// <value>The item text.</value>
    public string description { get; private set; }

	public string icon { get; private set; }

	public string watchVideoText { get; private set; }

	public string payCoinsText { get; private set; }

	public float[] modifiers { get; private set; }

	public uint amount { get; private set; }

	/// <summary>
	/// Reads one row in column order. Any exception, such as too few columns or a bad enum, makes
	/// it return false instead of throwing.
	/// </summary>
	public override bool FeedData(string[] data) {
		try {
			eventTitle = data[0];
			// Only the exact text Good counts as a good event; any other value counts as bad.
			eventAlignment = data[1] == "Good";
			eventType = EnumUtils.Parse<GameEventType>(data[2]);
			description = data[3];
			icon = data[4];
			watchVideoText = data[5];
			payCoinsText = data[6];

            string[] modValue = DatabaseUtils.GetStringArrayBy(data[7], "|");

			// The modifier column must hold exactly two values split by a bar, default then
			// boosted. Otherwise both become 0, and ApplyEvent does nothing for a zero modifier.
			if (modValue.Length != 2) {
				Debug.LogFormat("EventData:FeedData - Invalid effect modifier={0}", data[7]);
				modValue = new string[] { "0", "0" };
			}

			modifiers = new float[2];

			for(int i = 0; i < 2; i++) {
				modifiers[i] = DatabaseUtils.GetFloat(modValue[i]);
			}

			// A negative number wraps around in the cast to uint.
			amount = (uint)DatabaseUtils.GetInt(data[8]);

		} catch {
			return false;
		}

		return true;
	}

	public float GetDefaultModifier() {
		return modifiers[0];
	}

	public float GetNextModifier() {
		return modifiers[1];
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="EventData"/>.
	/// </summary>
	/// <returns>A <see cref="System.String"/> that represents the current <see cref="EventData"/>.</returns>
	public override string ToString()
	{
		return string.Format("[EventData: eventTitle={0}, eventType={1}, description={2}]", eventTitle, eventType, description);
	}
}
