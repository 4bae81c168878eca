/*
 * Exercises GameFSM with a logging state class. Every state writes its enter and exit callbacks
 * into one shared list, so a test can check the order of calls across transitions. Errors for
 * duplicate states and unknown transitions are checked in the captured output.
 */
using System.Collections.Generic;
using MTools;
using UnityEngine;
using Xunit;

public class FsmTests : TestWorld
{
    public class State : GameFsmBaseState
    {
        public List<string> log;
        public override void OnEnterState(string fromState) => log.Add(stateID + " from '" + fromState + "'");
        public override void OnExitState(string toState) => log.Add(stateID + " to " + toState);
        public override void OnUpdateState() { }
        public override void OnFixedUpdate() { }
    }

    readonly List<string> _log = new List<string>();
    readonly GameFSM _fsm = new GameFSM();
    readonly GameObject _states;

    /// <summary>
    /// xUnit makes a new test-class instance per test, so each test gets its own object to hold the
    /// state components.
    /// </summary>
    public FsmTests() => _states = new GameObject("States");

    State Add(string id)
    {
        var state = _states.AddComponent<State>();
        (state.stateID, state.log) = (id, _log);
        _fsm.AddState(state);
        return state;
    }

    [Fact]
    public void Transitions_exit_the_old_state_then_enter_the_new_one()
    {
        State menu = Add("menu"), game = Add("game");
        menu.AddTransition(new FsmTransition("Play", game));
        game.AddTransition(new FsmTransition("Quit", menu));
        _fsm.RunFSM(menu);
        _fsm.DoTransition("Play");
        _fsm.DoTransition("Quit");
        // Exit always comes before enter, and the first enter gets an empty from-state because
        // RunFSM starts with no previous state.
        Assert.Equal(new[] { "menu from ''", "menu to game", "game from 'menu'", "game to menu", "menu from 'game'" }, _log);
        Assert.Same(menu, _fsm.CurrentState);
    }

    [Fact]
    public void A_state_added_twice_and_a_missing_or_repeated_transition_are_logged_and_ignored()
    {
        State menu = Add("menu"), game = Add("game");
        // A second state with an existing id is reported as an error.
        Add("menu");
        menu.AddTransition(new FsmTransition("Play", game));
        // The expected output shows this second transition to game refused as existing, so
        // DoTransition("Start") later finds nothing and the machine stays in menu.
        menu.AddTransition(new FsmTransition("Start", game));
        _fsm.RunFSM(menu);
        _fsm.DoTransition("Start");
        Assert.Same(menu, _fsm.CurrentState);
        Assert.Equal("Error: State menu exists\nError: Transition Start, exists\nError: menu   --- Start -->   (doesnt exist) \n",
            output.ToString().Replace("\r", ""));
    }
}
