/*
 * Once the base database has read its items, this class sorts them into static lists by alignment.
 * It then serves random good or bad events, and lookups by type, from those lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event database.
/// </summary>
public class EventDatabase : Database<EventData> {
	public static List<EventData> eventItems = new List<EventData>();
	public static List<EventData> positiveEventItems = new List<EventData>();
	public static List<EventData> negativeEventItems = new List<EventData>();

	/// <summary>
	/// Post init database.
	/// </summary>
	protected override void PostDatabaseRead() {
		foreach (EventData item in _items) {
			if(item.eventAlignment) {
				positiveEventItems.Add(item);
			}
			else {
				negativeEventItems.Add(item);
			}
			eventItems.Add(item);
		}
	}

	public static EventData GetRandomPositiveEvent()
	{
		// Random.Range with ints excludes the upper bound, so every index from 0 to Count-1 can be
		// picked; an empty list throws.
		return positiveEventItems[UnityEngine.Random.Range(0, positiveEventItems.Count)];
	}

	public static EventData GetRandomNegativeEvent()
	{
		return negativeEventItems[UnityEngine.Random.Range(0, negativeEventItems.Count)];
	}

	public static EventData GetEvent(GameEventType eventType)
	{
		foreach (EventData item in eventItems)
		{
			if(item.eventType == eventType) {
				return item;
			}
		}
		return null;
	}
}
