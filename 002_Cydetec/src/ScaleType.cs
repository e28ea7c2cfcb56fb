/*
 * Four scaling modes; None is the default value, zero.
 */
using UnityEngine;

namespace Cydetec {
	public enum ScaleType {
		None,
		LetterBox,
		ZoomEven,
		FullScreen,
	}
}
