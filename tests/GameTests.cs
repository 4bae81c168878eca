/*
 * End-to-end tests of the built scene. Each test builds it with SceneBuilder, then drives it
 * through Run's text commands (click, wait, type, key, tap, look) and checks the returned text or
 * the live objects. PlayerPrefs are set before Build so the scene reads them on startup.
 * Host.Reset followed by another Build models a restart in which the stored prefs are kept.
 */
using System.IO;
using System.Linq;
using App.Bootstrap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The scene that App.Bootstrap builds, played through the host's commands.</summary>
public abstract class GameWorld : TestWorld
{
    /// <summary>A start after the first one (no tutorial), with the stored name.</summary>
    protected void Start(string playerName = "")
    {
        // Marking the tutorial as done keeps its popup from appearing over the menu.
        PlayerPrefs.SetInt("tutorialDone", 1);
        PlayerPrefs.SetString(GameState_Settings.PlayerNameKey, playerName);
        SceneBuilder.Build();
        // One second lets the menu finish appearing before the caller's commands run.
        Run("wait 1");
    }

    /// <summary>From the menu through the lobby and the countdown: returns the local racer, flying.</summary>
    protected PlayerController Race()
    {
        // A fixed Unity random seed makes the race play out the same on every run.
        Random.InitState(3);
        Start("Ace");
        // The lobby needs about a second to connect. After Start, 5.5 s covers the countdown, so
        // the racers are already running.
        Run("click Lobby", "wait 1", "click Start", "wait 5.5");
        // Exactly one racer is not a bot: the local player.
        return Object.FindObjectsOfType<PlayerController>().Single(o => !o.isBoot);
    }

    protected static void MoveTo(PlayerController racer, float x)
    {
        racer.transform.position = new Vector3(x, 0, 0);
    }

    protected static bool Playing(E_SFX_Single type)
    {
        return SoundManager.Instance.sfxSingles.Find(o => o.sfxType == type).audioSource.isPlaying;
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }
}

public class GameTests : GameWorld
{
    /// <summary>
    /// Name of the head sprite, used to tell which head id is shown.
    /// </summary>
    string Head => Find<SkinHellper>().rendererHead.sprite.name;

    [Fact]
    public void StartShowsMenuWithStoredSkinAndTheTutorialOnlyTheFirstTime()
    {
        PlayerPrefs.SetInt("skin_Head", 2);
        SceneBuilder.Build();
        // Without tutorialDone the tutorial appears only after a delay: it is absent at 0.5 s and
        // present by 1.5 s.
        var menu = Run("wait 0.5", "look");
        Assert.Contains("[Lobby]", menu);
        Assert.DoesNotContain("How to play", menu);
        Assert.Equal("Head2", Head);
        Assert.Contains("Title: How to play", Run("wait 1", "look"));

        // After the restart the tutorial stays away, so having shown it once is remembered.
        Host.Reset();
        SceneBuilder.Build();
        Assert.DoesNotContain("How to play", Run("wait 3", "look"));
    }

    [Fact]
    public void TutorialTurnsItsObjectsOnAndCloseRemovesIt()
    {
        Start();
        Assert.Contains("Tip:", Run("click Tutorial", "wait 0.5", "look"));
        // The tutorial brings its own camera, and closing it must remove that camera along with
        // the popup.
        Assert.Contains(Object.FindObjectsOfType<Camera>(), o => o.name == "TutorialCamera");

        var closed = Run("click Close", "wait 0.5", "look");
        Assert.DoesNotContain("Tip:", closed);
        Assert.DoesNotContain("How to play", closed);
        Assert.DoesNotContain(Object.FindObjectsOfType<Camera>(), o => o.name == "TutorialCamera");
        Assert.Null(Find<TutorialPopup>());
    }

    [Fact]
    public void MoreGamesOpensTheStoreOfThePlatform()
    {
        Start();
        var android = Run("click MoreGames", "wait 0.5", "click Rex", "click Snatch");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.rex", android);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.snatch", android);
        // Switching the platform to iPhone makes the same button open the iOS store link.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("OpenURL: https://apps.apple.com/app/rex/id1000000001", Run("click Rex"));

        Run("click Close", "wait 0.5");
        Assert.Null(Find<MoreGamesPopup>());
    }

    [Fact]
    public void ProfileEditsAndSavesTheSkinAndName()
    {
        Start();
        Run("click Settings", "wait 0.5");
        var panel = Find<UiPanel_Settings>();
        // With an empty stored name the input starts blank and the first category is selected.
        Assert.Equal("", panel.input.text);
        Assert.Equal("Selected", panel.categoryImages[0].sprite.name);

        // Previous lands on head 2, and each change plays the character-change effect.
        Run("click Previous", "wait 0.1");
        Assert.Equal("Head2", Head);
        Assert.True(Fasade.Instance.gameplayManager.changeCharacterFx.isPlaying);
        Run("click Body", "click Next", "wait 0.1");
        Assert.Equal("Body1", Find<SkinHellper>().rendererBody.sprite.name);
        Assert.Contains("Tooltip: Profile updated...", Run("type Name Ace", "click Save", "wait 0.5", "look"));
        // The saved tooltip is gone within two seconds.
        Assert.DoesNotContain("Tooltip", Run("wait 2", "look"));

        Host.Reset();
        SceneBuilder.Build();
        Assert.Contains("Name: Ace", Run("wait 1", "click Settings", "wait 0.5", "look"));
        Assert.Equal("Head2", Head);
        // Back throws away the unsaved Next, so the saved head 2 stays.
        Run("click Next", "click Back", "wait 0.5");
        Assert.Equal("Head2", Head);

        // Saving an empty name makes the player's lobby seat show "?".
        Assert.Contains("Seat1: ?", Run("click Settings", "wait 0.5", "type Name ", "click Save", "wait 0.5", "click Lobby", "wait 1", "look"));
    }

    [Fact]
    public void LobbySeatsThePlayerAndThreeBots()
    {
        Start("Ace");
        // The lobby shows Connecting until the room is joined about a second later.
        Assert.Contains("Waiting: Connecting...", Run("click Lobby", "look"));
        var lobby = Run("wait 1", "look");
        Assert.DoesNotContain("Waiting", lobby);
        Assert.Equal("", Find<UiPanel_Lobby>().infoLabel.text);
        Assert.Contains("[Start]", lobby);
        Assert.Contains("Seat1: Ace", lobby);
        Assert.Equal(Color.yellow, Find<UiLobby_PlayerListEntry>().playerNameLabel.color);
        // The bots' names come from room properties B1 to B3 and are seated after the player, in
        // seats 2 to 4.
        for (int i = 1; i <= 3; i++)
            Assert.Contains("Seat" + (i + 1) + ": " + PhotonNetwork.room.CustomProperties["B" + i], lobby);

        Assert.Contains("[Lobby]", Run("click Back", "wait 1", "look"));
        // Back also leaves the Photon room.
        Assert.False(PhotonNetwork.inRoom);
    }

    [Fact]
    public void RaceCountsDownFliesAndFinishes()
    {
        Random.InitState(3);
        Start("Ace");
        // At 1.1 s after Start the countdown shows 3 and no racer is moving yet.
        Run("click Lobby", "wait 1", "click Start", "wait 1.1");
        var panel = Find<UiPanel_InGame>();
        Assert.Equal("3", panel.counterImage.sprite.name);
        var racers = Object.FindObjectsOfType<PlayerController>();
        // Four distinct y values mean each racer rides its own lane height.
        Assert.Equal(4, racers.Select(o => o.transform.position.y).Distinct().Count());
        Assert.DoesNotContain(racers, o => o.isRunning);

        var race = Run("wait 4.4", "look");
        Assert.All(racers, o => Assert.True(o.isRunning));
        Assert.Contains("Total: /4", race);
        Assert.Contains("Position: ", race);

        var player = racers.Single(o => !o.isBoot);
        Run("wait 10");
        var gates = Object.FindObjectsOfType<PulledObject>().Select(o => o.transform.position.x).OrderBy(x => x).ToList();
        Assert.NotEmpty(gates);
        // Spawned items lie ahead of the player, spaced 7 to 12 units apart.
        Assert.All(gates, x => Assert.True(x > player.transform.position.x));
        Assert.All(gates.Zip(gates.Skip(1), (a, b) => b - a), d => Assert.InRange(d, 7, 12));
        // The camera trails between the player and its look-ahead target.
        Assert.InRange(Camera.main.transform.position.x, player.transform.position.x, player.cameraLerpTarget.position.x);
        Assert.Contains("Timer: 11", Run("look"));

        // Within 30 more seconds every racer has finished and the result screen offers Menu.
        Assert.Contains("[Menu]", Run("wait 30", "look"));
    }

    [Fact]
    public void QuitPopupGoesBackOrEndsTheRun()
    {
        Race();
        Assert.Contains("[BackToGame]", Run("click Quit", "wait 0.5", "look"));
        Run("click BackToGame", "wait 0.5");
        Assert.Null(Find<CancelGamePopup>());

        // CancelGame leaves the room, removes the racers and returns to the menu.
        Assert.Contains("[Lobby]", Run("click Quit", "wait 0.5", "click CancelGame", "wait 1", "look"));
        Assert.False(PhotonNetwork.inRoom);
        Assert.Null(Find<PlayerController>());
    }

    [Fact]
    public void ResultListsFinishersAndMenuShowsTheAd()
    {
        // Putting the player just short of x 150 makes it cross the line first within a second.
        MoveTo(Race(), 149.9f);
        var first = Run("wait 1", "look");
        Assert.Contains("Place1: Ace", first);
        // Places that have not finished show "-".
        Assert.Contains("Place2: -", first);
        Assert.Contains("HighScore: Best time!", first);
        Assert.Matches(@"Time: [\d.]+s", first);
        var result = Find<UiPanel_Result>();
        Assert.Equal(result.meColor, result.leaderboard[0].color);
        Assert.True(result.leaderboardAvatars[0].gameObject.activeSelf);

        var all = Run("wait 40", "look");
        // After 40 more seconds all four racers have finished, and the bots' rows use the enemy
        // colour.
        Assert.DoesNotContain("Place4: -", all);
        Assert.Equal(result.enemyColor, result.leaderboard[3].color);

        var menu = Run("click Menu", "wait 1", "look");
        // Going back to the menu after a race shows an ad.
        Assert.Contains("Show ad", menu);
        Assert.Contains("[Lobby]", menu);
    }

    [Fact]
    public void KeySWritesAScreenshot()
    {
        Start();
        Run("key S");
        var shots = Directory.GetFiles(".", "Screenshot__*.png");
        Assert.NotEmpty(shots);
        // Screenshot files land in the working directory and are deleted so later runs start
        // without them.
        foreach (var shot in shots)
            File.Delete(shot);
    }

    [Fact]
    public void MusicAndEffectsPlayThroughSoundManager()
    {
        Start();
        Run("wait 1.5");
        var musics = SoundManager.Instance.musics;
        Assert.True(musics.Find(o => o.type == MusicClipType.Menu).source.isPlaying);
        Assert.True(Playing(E_SFX_Single.EyeBlink));

        Run("click Lobby", "wait 1", "click Start", "wait 1.1");
        // The countdown sound and the gameplay music start with the countdown, and the menu music
        // stops.
        Assert.True(Playing(E_SFX_Single.CounterStart));
        Assert.True(musics.Find(o => o.type == MusicClipType.GamePlay).source.isPlaying);
        Assert.False(musics.Find(o => o.type == MusicClipType.Menu).source.isPlaying);
    }
}
