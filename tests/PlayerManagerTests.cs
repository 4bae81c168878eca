/*
 * Checks PlayerManager's ranking queries over racers placed at given x positions. The cases are
 * the leaderboard and rank stats, rival lookup by distance and by area, and the result board with
 * its change event.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerManagerTests : TestWorld
{
    private readonly PlayerManager _manager;

    public PlayerManagerTests() => _manager = new GameObject("PlayerManager").AddComponent<PlayerManager>();

    // Racers "1" (the local player), "2", ... at these x, inactive: the manager reads position and skin.
    private void Racers(params float[] xs)
    {
        foreach (var x in xs)
        {
            var racer = new GameObject();
            racer.SetActive(false);
            var controller = racer.AddComponent<PlayerController>();
            (controller.transform.position, controller.skinBodyID) = (new Vector3(x, 0, 0), (int)x);
            // Ids follow the list size, so racers get 1, 2, 3 in the order they are added.
            var id = (_manager._inGamePlayers.Count + 1).ToString();
            _manager.AddNewInGamePlayer(new InGamePlayer("P" + id, controller, id));
        }
    }

    private static string Ids(IEnumerable<InGamePlayer> players) => string.Join(" ", players.Select(p => p?.photonPlayerID));

    [Fact]
    public void Leaderboard_and_rank_stats_go_by_position()
    {
        Racers(10, 30, 5, 20);
        var stats = _manager.GetRankStats();
        // The x values 10, 30, 5, 20 sort leader-first as 2 (30), 4 (20), 1 (10), 3 (5). Player 1
        // is third, with two racers ahead and one behind.
        Assert.Equal(("2 4 1 3", 3, 2, 1), (Ids(_manager.GetCurrentLeaderBoard()), stats.rank, stats.playersInFront, stats.playersBehind));
    }

    [Fact]
    public void Rivals_are_found_ahead_and_behind_beyond_a_distance_and_within_an_area()
    {
        Racers(10, 12, 20, 30, 0, 8);
        // From player 1 at 10, the next racer beyond 5 is 3 at 20, since 2 at 12 is too close. The
        // previous one beyond 5 is 5 at 0, since 6 at 8 is too close. No racer is 25 or more
        // ahead, which gives a null and the trailing space.
        Assert.Equal("3 5 ", Ids(new[] { _manager.GetNextPlayer(5), _manager.GetPreviousPlayer(5), _manager.GetNextPlayer(25) }));
        // Within 5 of player 1 are racers 2 (12) and 6 (8); player 1 itself is not included.
        Assert.Equal("2 6", Ids(_manager.GetPlayersInAreaOfUser("1", 5)));
    }

    [Fact]
    public void Result_board_keeps_finish_order_and_announces_each_finisher()
    {
        Racers(10, 20);
        var changes = 0;
        QuickCall<OnResultListChanged>.RegisterListener(o => changes++);
        foreach (var id in new[] { "2", "1", "9" })
            _manager.AddWinnner(id);
        Assert.Equal(("P2 20, P1 10", 2), (string.Join(", ", _manager.GetCurrentResultBoard().Select(w => w.name + " " + w.skinBodyID)), changes));
    }
}
