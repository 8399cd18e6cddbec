using UnityEngine;

/// <summary>
/// ID parser - v20160721
/// </summary>
public class IDParser {

    /// <summary>
    /// Gets the en identifier.
    /// </summary>
    /// <returns>The en identifier.</returns>
    /// <param name="_ShopID">Shop I.</param>
    public static string GetEnID(int _ShopID) {

		// Returns this same ID whatever shop ID is passed.
		return "ORB0001";
	}

	public static string GetArtID(string _ID) {

		// Ignores _ID and always returns this one art ID.
		return "M00001_S1";

	}

}
