using UnityEngine;
using NobleMuffins.MuffinSlicer;

/** Represents the different effects of fading */
public enum SlashFadeMode {
	/** Fade the transparency of the slash without changing its shape*/
	Square, 

	/** Fade the transparency of the slash while shrinking it along its length. */
	Linear
}
