/*
 * Parses one energy shop row from a string array into description, Cost and expiry seconds;
 * FeedData returns false when any step throws, such as an array shorter than three.
 */
using System;

public class EnergyData : DatabaseItem {
	public string		description { get; private set; }
	public Cost		cost { get; private set; }
	public int			expireSeconds { get; private set; }

	public override bool FeedData( string[] data ) {
		try {
			description	= data[ 0 ];
			cost = new Cost( data[ 1 ] );
			expireSeconds	= DatabaseUtils.GetInt( data[ 2 ], 0 );
			return true;
		}
		catch ( Exception ) {
		}

		return false;
	}

	public override string ToString () {
		return string.Format ("[EnergyData: description={0}, cost={1}, expireSeconds={2}]", description, cost, expireSeconds);
	}
}
