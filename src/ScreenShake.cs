/*
 * Declares shake kinds; WrongMove is the only member, so it is value 0.
 */
using UnityEngine;

public enum ShakeType
{
 WrongMove
}
