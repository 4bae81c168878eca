/*
 * Base for FSM states: a MonoBehaviour with a string ID and a list of named transitions to other
 * states. The machine initialises it, transitions are then added, and lookups by ID log an error
 * and return null when no transition matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MTools
{
	public abstract class FsmBaseState : MonoBehaviour
	{
		[Header  ("Unique ID:")]
		public string stateID;

		List<FsmTransition> _transitions;
		public List<FsmTransition> Transitions { get { return _transitions; } }

		public abstract void OnEnterState(string fromState);
		public abstract void OnExitState(string toState);


		public void AddTransition(FsmTransition transition)
		{
			// A transition is rejected if its ID or its target is already used, so each target is
			// reachable once.
			var find = _transitions.SingleOrDefault(o => (o.ID == transition.ID || o.TatgetState == transition.TatgetState));
			if(find != null)
			{
				Debug.LogError(string.Format("Transition {0}, exists", transition.ID));
				return;
			}

			_transitions.Add(transition);
		}

		public void InitState(string stateID)
		{
			this.stateID = stateID;
			_transitions = new List<FsmTransition>();
		}

		public FsmTransition GetTransition(string transitionID)
		{
			// SingleOrDefault relies on AddTransition having kept IDs unique.
			var transition = _transitions.SingleOrDefault(o => o.ID == transitionID);

			if(transition == null)
			{
				Debug.LogError(string.Format("{0}   --- {1} -->   (doesnt exist) ", stateID, transitionID));
				return null;
			}

			return transition;
		}

	}

	public sealed class FsmTransition
	{
		public string ID { get; private set; }
		public FsmBaseState TatgetState { get; private set; }

		public FsmTransition(string id, FsmBaseState tatgetState)
		{
			ID = id;
			TatgetState = tatgetState;
		}
	}
}
