/*
 * Defines integer enums for level kinds, click errors and status bar handling.
 */
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBLevelType
    { 
		/// <summary>
		/// Starting at 1 makes the following members 2 through 5.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA,
		CHARACTER_LEVEL,
		OTHER_SEQUENTIAL,
		OTHER_NONSEQUENTIAL,
	};

	public enum CBClickError
    { 
		UriInvalid = 0,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	};

	public enum CBStatusBarBehavior
    { 
		Ignore = 0,
		RespectButtons,
		Respect
	};
}
