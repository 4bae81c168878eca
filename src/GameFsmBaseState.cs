/*
 * Game state base adding per-frame update and fixed-update hooks.
 */
using MTools;

public abstract class GameFsmBaseState : FsmBaseState
{
	public abstract void OnUpdateState();
	public abstract void OnFixedUpdate();
}
