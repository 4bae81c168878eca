/*
 * Concrete state machine over GameFsmBaseState states; adds no behaviour.
 */
using MTools;

public class GameFSM : FsmBaseMachine<GameFsmBaseState>
{
	
}
