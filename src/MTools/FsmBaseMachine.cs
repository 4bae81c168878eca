/*
 * Holds registered states keyed by stateID and one current state. States are added with AddState,
 * RunFSM enters the first one, and DoTransition switches to the target of a named transition on
 * the current state, calling OnExitState on the old state before OnEnterState on the new.
 */
using System.Collections.Generic;

namespace MTools
{
	public abstract class FsmBaseMachine<T> where T : FsmBaseState
	{
		T _currentState;
		Dictionary<string, T> _states;
		public T CurrentState { get { return _currentState; } }

		public FsmBaseMachine()
		{
			_states = new Dictionary<string, T>();
		}

		public void AddState(T state)
		{
			if(_states.ContainsKey(state.stateID))
			{
				UnityEngine.Debug.LogError(string.Format("State {0} exists", state.stateID));
				return;
			}
			
			// InitState replaces the state's transition list, so transitions must be added after
			// registration.
			state.InitState(state.stateID);
			_states.Add(state.stateID, state);


		}

		public void RunFSM(T state)
		{
			ChangeState(state);
		}


		public void DoTransition(string transitionID)
		{
			var transition = _currentState.GetTransition(transitionID);

			if(transition != null)
			{
				ChangeState(transition.TatgetState as T);
			}
		}

		void ChangeState(T state)
		{
			if(!_states.ContainsValue(state))
			{
				UnityEngine.Debug.LogError(string.Format("State {0} doesn't exist", state.stateID));
				return;
			}

			// The first state entered receives an empty string as fromState.
			var oldstate = string.Empty;

			if(_currentState != null)
			{
				oldstate = _currentState.stateID;
				_currentState.OnExitState(state.stateID);
			}



			_currentState = state;
			_currentState.OnEnterState(oldstate);
		}

	}
}
