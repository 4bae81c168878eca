/*
 * Creates every object, component and cross-reference the game reads, in code and in a fixed
 * order. Build makes the "Scene" root and the "Prefabs" holder, then adds the managers, the FSM
 * states, the UI panels and the popups, wiring their fields through small helpers such as Obj,
 * Add, Btn, Anim and Skin. The order inside Build matters. The state components must exist before
 * BuildUi looks them up with GetComponent. The "Popups" child that BuildUi creates must exist
 * before BuildPopups finds it by name. The Player, Rocket and Mine templates are registered with
 * Resources under the names that PhotonNetwork.Instantiate calls use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using QUALARA;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace App.Bootstrap
{
    /// <summary>
    /// Builds the game's one scene as the engine would load it: every object under a root kept
    /// inactive while the fields are wired, then activated. Prefabs sit under an inactive holder
    /// outside the scene; the network prefabs are registered for Resources.Load.
    /// </summary>
    public static class SceneBuilder
    {
        public static void Build()
        {
            // A null parent leaves the root at the top level; it is switched off before any child
            // is attached, and everything below it is built while it is off.
            var root = Obj("Scene", null);
            root.SetActive(false);
            // The holder is never switched on here, so templates under it stay inactive in the
            // hierarchy while keeping their own active flag; live copies come from Instantiate or
            // PhotonNetwork.Instantiate.
            var prefabs = Obj("Prefabs", null);
            prefabs.SetActive(false);

            var fasade = Add<Fasade>("Fasade", root);
            fasade.gameData = new GameData { raceDistance = 150 };

            var camera = Obj("Main Camera", root);
            // The MainCamera tag is what Camera.main looks for.
            camera.tag = "MainCamera";
            // At z = -10 the camera sits in front of sprites placed at z = 0.
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
            fasade.cameraController = camera.AddComponent<CameraController>();
            fasade.cameraController.animator = camera.AddComponent<Animator>();
            // One settings entry is built for each ShakeType value, in declaration order, and all
            // get the same intensity 0.1 and decay 0.002.
            camera.AddComponent<CameraShake>().settings = Enum.GetValues(typeof(ShakeType)).Cast<ShakeType>()
                .Select(o => new ShakeSetings { baseShake_intensity = .1f, shake_decay = .002f }).ToArray();

            fasade.skinManager = BuildSkins(root, prefabs);
            Add<PlayerManager>("PlayerManager", root);
            Add<NameRandomizer>("NameRandomizer", root);
            Add<ChartboostProvider>("ChartboostProvider", root);
            // The SDK creates its own object, which is then moved under the root so it is switched
            // on with the rest of the scene.
            Chartboost.Create().transform.SetParent(root.transform);
            BuildSounds(root);
            // The array order, explosion then blast, must match FxType, because FxManager indexes
            // fxPrefabs by the enum value.
            Add<FxManager>("FxManager", root).fxPrefabs = new[] { Effect<ParticleSystem>(prefabs, "Explosion"), Effect<Blast>(prefabs, "Blast") };
            Add<TerrainGenerator>("TerrainGenerator", root);
            BuildPools(root, prefabs);
            Add<InteractiveManager>("InteractiveManager", root);
            Add<ScreenShoot>("ScreenShoot", root);
            // Registration happens here, before Build returns, so GameState_InGame can later
            // instantiate "Player" by name.
            BuildNetworkPrefabs(prefabs);

            var gameplay = Add<GamePlayManager>("GamePlayManager", root);
            gameplay.fakeAvatarSpawnPoint = Obj("PreviewSpawn", gameplay.gameObject).transform;
            gameplay.changeCharacterFx = Add<ParticleSystem>("ChangeCharacterFx", gameplay.gameObject);
            var states = Obj("GameFsmStates", gameplay.gameObject);
            // GameState_InGame and GameState_Lobby call GetComponent<PhotonView>() on themselves
            // to send RPCs, so the view must sit on this same object as the states.
            states.AddComponent<PhotonView>();
            // Each stateID is the type name without its prefix, so GameState_InGame gets "InGame"
            // and GameState_Result gets "Result".
            foreach (var type in new[] { typeof(GameState_Init), typeof(GameState_MainMenu), typeof(GameState_Lobby), typeof(GameState_InGame), typeof(GameState_Result), typeof(GameState_Settings) })
                ((GameFsmBaseState)states.AddComponent(type)).stateID = type.Name.Replace("GameState_", "");
            fasade.gameplayManager = gameplay;
            // GameState_Result reads RaceTime through this reference.
            fasade.inGameState = states.GetComponent<GameState_InGame>();

            // The states object is passed in because each panel keeps a reference to its state
            // component.
            fasade.uiManager = BuildUi(root, states);
            // Find matches the child name "Popups" created at the end of BuildUi; if that name
            // changes, the container passed on becomes null.
            BuildPopups(root, prefabs, fasade.uiManager.transform.Find("Popups"));

            // Switching the root on is the last step, after every field above has been set.
            root.SetActive(true);
        }

        /// <summary>
        /// Passing false to SetParent keeps the new object's local position, rotation and scale as
        /// they are, rather than adjusting them to keep its world position. Callers pass active =
        /// false for objects that start hidden.
        /// </summary>
        static GameObject Obj(string name, GameObject parent, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        static T Add<T>(string name, GameObject parent) where T : Component
        {
            // Each call makes a fresh child object holding just this one component.
            return Obj(name, parent).AddComponent<T>();
        }

        static Text Label(GameObject parent, string name, string text = "")
        {
            var label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        static Button Btn(Component parent, string name, UnityAction onClick)
        {
            var button = Add<Button>(name, parent.gameObject);
            // The listener is added once per button. Callers pass a method group or a lambda.
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>An animator whose plain states each last half a second.</summary>
        static Animator Anim(GameObject go, params string[] states)
        {
            var animator = go.AddComponent<Animator>();
            // Every listed state lasts 0.5; states that need another length or an event are added
            // by the caller with AddState directly.
            foreach (var state in states)
                animator.AddState(state, .5f);
            return animator;
        }

        static Sprite[] Sprites(params string[] names)
        {
            // The array keeps the argument order, which callers rely on. ColorTrigger indexes its
            // sprites by ColorType, and the in-game panel gets "3", "2", "1", "Go" in the order
            // the countdown shows them.
            return names.Select(o => new Sprite(o)).ToArray();
        }

        static AudioSource Source(GameObject go, string clip, float length)
        {
            // Sound effects get length 3 and music tracks 600; the clip takes the same name as its
            // object.
            var source = go.AddComponent<AudioSource>();
            source.clip = new AudioClip(clip, length);
            return source;
        }

        /// <summary>
        /// Builds three variants, ids 0 to 2, of head, body and rocket, plus three skin sets. Skin
        /// set i gets i, (i + 1) % 3 and (i + 2) % 3, so the sets are (0, 1, 2), (1, 2, 0) and (2,
        /// 0, 1). No value repeats in the same position across sets.
        /// </summary>
        static SkinManager BuildSkins(GameObject root, GameObject prefabs)
        {
            var skins = Add<SkinManager>("SkinManager", root);
            // The template skin lives under the prefab holder; only its GameObject is kept.
            skins.baseSkin = Skin(prefabs, "Skin").gameObject;
            for (int i = 0; i < 3; i++)
            {
                skins.headData.Add(Part("Head", i, "Head"));
                skins.bodyData.Add(Part("Body", i, "ArmL", "ArmR", "Body", "LegL", "LegR"));
                skins.rocketData.Add(Part("Rocket", i, "Rocket"));
                skins.skinSets.Add(new Skin(i, (i + 1) % 3, (i + 2) % 3));
            }
            return skins;
        }

        static SkinData Part(string part, int id, params string[] pieces)
        {
            // For example, Part("Body", 1, ...) gives partName "Body1" with sprites ArmL1, ArmR1,
            // Body1, LegL1, LegR1, in the order the pieces are passed.
            return new SkinData { partName = part + id, id = id, sprites = Sprites(pieces.Select(o => o + id).ToArray()) };
        }

        /// <summary>A racer's skin: fires, the seven part renderers and an animator with the place and fly
        /// states and an idle one that blinks.</summary>
        static SkinHellper Skin(GameObject parent, string name)
        {
            var skin = Add<SkinHellper>(name, parent);
            var go = skin.gameObject;
            skin.fire_Yellow = Obj("FireYellow", go);
            skin.fire_Purple = Obj("FirePurple", go);
            // The seven renderers are created in this order, and the assignments below pick them
            // by index 0 to 6.
            var r = new[] { "ArmL", "ArmR", "Body", "Head", "LegL", "LegR", "Rocket" }.Select(o => Add<SpriteRenderer>(o, go)).ToArray();
            skin.rendererArmL = r[0];
            skin.rendererArmR = r[1];
            skin.rendererBody = r[2];
            skin.rendererHead = r[3];
            skin.rendererLegL = r[4];
            skin.rendererLegR = r[5];
            skin.rendererRocket = r[6];
            // The same array is reused whole as the set whose sorting layer gets switched.
            skin.renderersToChangeLayer = r;
            // States "1" to "4" and "Fly" are added with the 0.5 default length.
            var animator = Anim(go, "1", "2", "3", "4", "Fly");
            // Idle runs for 2 and passes PlaySoundEyeBlink as its third argument, the same form
            // the popups use for OnShowed and OnHided.
            animator.AddState("Idle", 2, "PlaySoundEyeBlink");
            animator.defaultState = "Idle";
            return skin;
        }

        static void BuildSounds(GameObject root)
        {
            var sound = Add<SoundManager>("SoundManager", root);
            // One SfxSingle is made for each E_SFX_Single value, with the object and clip named
            // after the value.
            foreach (E_SFX_Single type in Enum.GetValues(typeof(E_SFX_Single)))
            {
                var sfx = Add<SfxSingle>(type.ToString(), sound.gameObject);
                sfx.sfxType = type;
                // Setting the lower and upper pitch to the same value 1 leaves no range between
                // them.
                sfx.minPith = sfx.maxPith = 1;
                sfx.audioSource = Source(sfx.gameObject, type.ToString(), 3);
                sound.sfxSingles.Add(sfx);
            }
            foreach (MusicClipType type in Enum.GetValues(typeof(MusicClipType)))
            {
                // For example, MusicClipType.Menu gives an object and clip named "MenuMusic".
                var music = Add<SfxMusic>(type + "Music", sound.gameObject);
                music.type = type;
                music.source = Source(music.gameObject, type + "Music", 600);
                sound.musics.Add(music);
            }
        }

        static GameObject Effect<T>(GameObject prefabs, string name) where T : Component
        {
            var fx = Add<T>(name, prefabs).gameObject;
            // Each effect template carries DestroyDelayed with a delay of 1, so every copy made
            // from it removes itself.
            fx.AddComponent<DestroyDelayed>().delay = 1;
            return fx;
        }

        static void BuildPools(GameObject root, GameObject prefabs)
        {
            var pull = Add<PullManager>("PullManager", root);
            var gate = Trigger<ColorTrigger>(prefabs, "Gate", "ColorTrigger");
            gate.spriteRenderer = gate.GetComponent<SpriteRenderer>();
            // Sprites go yellow then purple, matching ColorType order, because Activate indexes
            // them by the colour it rolls.
            gate.sprites = Sprites("GateYellow", "GatePurple");
            var item = Trigger<PowerupItem>(prefabs, "PowerupItem", "PowerupTrigger");
            item.spriteRenderer = item.GetComponent<SpriteRenderer>();
            item.sprites = Sprites("PowerupYellow", "PowerupPurple");
            // Each pair gets its own SimplePuller named after its type, for example
            // "ColorTriggerPool", and a PullData entry that links the type to that puller.
            foreach (var (type, prefab) in new (PullType, PulledObject)[] { (PullType.ColorTrigger, gate), (PullType.RandomPowerup, item) })
            {
                var puller = Add<SimplePuller>(type + "Pool", pull.gameObject);
                puller.prefab = prefab;
                pull.pullData.Add(new PullData { type = type, puller = puller });
            }
        }

        static T Trigger<T>(GameObject prefabs, string name, string tag) where T : Component
        {
            var go = Obj(name, prefabs);
            // The tag is the only thing that tells gates and powerups apart on contact.
            go.tag = tag;
            go.AddComponent<SpriteRenderer>();
            var collider = go.AddComponent<SphereCollider>();
            // This is a trigger sphere of radius 0.5, so contacts are reported without any
            // physical push.
            collider.radius = .5f;
            collider.isTrigger = true;
            return go.AddComponent<T>();
        }

        static void BuildNetworkPrefabs(GameObject prefabs)
        {
            // The racer template carries its own PhotonView, as Rocket and Mine do below, so
            // copies made through PhotonNetwork.Instantiate can be networked.
            var player = Add<PlayerController>("Player", prefabs);
            var go = player.gameObject;
            go.AddComponent<PhotonView>();
            go.AddComponent<SphereCollider>().radius = .5f;
            Obj("PlayerSlot", go);
            player.smokeYellow = Add<ParticleSystem>("SmokeYellow", go);
            player.smokePurple = Add<ParticleSystem>("SmokePurple", go);
            player.glowYellow = Anim(Obj("GlowYellow", go), "Collect");
            player.glowPurple = Anim(Obj("GlowPurple", go), "Collect");
            player.collectParticles = Add<ParticleSystem>("CollectParticles", go);
            player.textFx = Anim(Obj("TextFx", go), "Fx");
            player.textFxRenderer = player.textFx.gameObject.AddComponent<SpriteRenderer>();
            player.textFxSprites = Sprites("Good", "Great");
            player.meterRenderer = Add<SpriteRenderer>("Meter", go);
            // The meter renderer starts switched off.
            player.meterRenderer.enabled = false;
            // The hit and boost effects are created inactive.
            player.getHitFx = Obj("GetHitFx", go, false);
            player.boostFx = Obj("BoostFx", go, false);
            player.infoLabel = Add<PlayerInfoLabel>("Racer", go);
            player.infoLabel.playerNameLabel = player.infoLabel.gameObject.AddComponent<TextMesh>();
            player.cameraLerpTarget = Obj("CameraTarget", go).transform;
            // The camera target sits 3 units along local x from the racer.
            player.cameraLerpTarget.localPosition = new Vector3(3, 0, 0);
            player.yellow = Color.yellow;
            player.purple = Color.magenta;
            // "Player" is the name GameState_InGame.CreatePlayer passes to
            // PhotonNetwork.Instantiate.
            Resources.Register("Player", go);

            var rocket = Add<ProjectileRocket>("Rocket", prefabs);
            rocket.gameObject.AddComponent<PhotonView>();
            rocket.mainRenderer = rocket.gameObject.AddComponent<SpriteRenderer>();
            rocket.spriteYellow = new Sprite("RocketYellow");
            rocket.spritePurple = new Sprite("RocketPurple");
            // The rocket's renderer list holds just its main renderer.
            rocket.sprites = new[] { rocket.mainRenderer };
            rocket.previewColor = Color.gray;
            Resources.Register("Rocket", rocket.gameObject);

            var mine = Add<Mine>("Mine", prefabs);
            mine.gameObject.AddComponent<PhotonView>();
            mine.mainRenderer = mine.gameObject.AddComponent<SpriteRenderer>();
            mine.previewColor = Color.gray;
            Resources.Register("Mine", mine.gameObject);
        }

        static T Panel<T>(List<MBaseView> panels, GameObject ui, string name) where T : MBaseView
        {
            // Each panel is named with a "Panel" suffix and starts hidden. It is appended to the
            // list in creation order, and that order becomes ViewReferences.
            var panel = Add<T>(name + "Panel", ui);
            panel.gameObject.SetActive(false);
            panels.Add(panel);
            return panel;
        }

        static UIManager BuildUi(GameObject root, GameObject states)
        {
            var ui = Add<UIManager>("UIManager", root);
            var go = ui.gameObject;
            var panels = new List<MBaseView>();
            // MainScreen is set as the default panel type.
            ui.defaultPanel = UiPanelType.MainScreen;

            var main = Panel<UiPanel_MainScreen>(panels, go, "MainScreen");
            main.sMainMenu = states.GetComponent<GameState_MainMenu>();
            Btn(main, "Lobby", main.OnButtonLobby);
            Btn(main, "Settings", main.OnButtonSettings);
            Btn(main, "Tutorial", main.OnButtonTutorial);
            Btn(main, "MoreGames", main.OnButtonOffline);

            var settings = Panel<UiPanel_Settings>(panels, go, "Settings");
            settings.stateSettings = states.GetComponent<GameState_Settings>();
            settings.input = Add<InputField>("Name", settings.gameObject);
            settings.selected = new Sprite("Selected");
            settings.unselected = new Sprite("Unselected");
            // Select's index gives Head 0, Body 1 and Rocket 2. Each lambda captures its own i, so
            // the Body button calls SelectCategory(1). An Image is added to each button and
            // collected in the same order.
            settings.categoryImages = new[] { "Head", "Body", "Rocket" }
                .Select((o, i) => Btn(settings, o, () => settings.SelectCategory(i)).gameObject.AddComponent<Image>()).ToArray();
            Btn(settings, "Previous", settings.OnButtonPreviousItem);
            Btn(settings, "Next", settings.OnButtonNextItem);
            Btn(settings, "Save", settings.OnButtonSaveAndBack);
            Btn(settings, "Back", settings.OnButtonBackToMenu);

            var lobby = Panel<UiPanel_Lobby>(panels, go, "Lobby");
            lobby.sLobby = states.GetComponent<GameState_Lobby>();
            lobby.infoLabel = Label(lobby.gameObject, "Info");
            lobby.connectionsLabel = Label(lobby.gameObject, "Players");
            // Four seats are built, the same as the room's MaxPlayers of 4 in GameState_Lobby.
            for (int i = 1; i <= 4; i++)
            {
                var entry = Add<UiLobby_PlayerListEntry>("Seat" + i, lobby.gameObject);
                entry.playerNameLabel = entry.gameObject.AddComponent<Text>();
                entry.localPlayerColor = Color.yellow;
                entry.remotePlayerColor = Color.white;
                lobby.playerEntries.Add(entry);
            }
            lobby.btnStart = Btn(lobby, "Start", lobby.OnButtonPlay).gameObject;
            // The start button is created hidden.
            lobby.btnStart.SetActive(false);
            Btn(lobby, "Back", lobby.OnButtonMenu);

            var game = Panel<UiPanel_InGame>(panels, go, "InGame");
            game.sInGame = states.GetComponent<GameState_InGame>();
            // The finish line is parented to the scene root, not the panel, so hiding the panel
            // leaves it in place.
            game.finishRaceLine = Add<SpriteRenderer>("FinishLine", root).transform;
            game.counterImage = Add<Image>("Counter", game.gameObject);
            game.counterImage.enabled = false;
            game.counterAnimator = Anim(game.counterImage.gameObject, "Show");
            // UpdateStartRaceCounter(i) is called with i from 0 to 3, which matches this order: 3,
            // 2, 1, Go.
            game.sprites = Sprites("3", "2", "1", "Go");
            // HUD labels and indicators sit under an inactive "Hud" object.
            game.subcomponents = Obj("Hud", game.gameObject, false);
            game.positionLabel = Label(game.subcomponents, "Position");
            game.totalPlayersLabel = Label(game.subcomponents, "Total");
            game.timer = Label(game.subcomponents, "Timer");
            for (int i = 1; i <= 4; i++)
            {
                // Four indicators are created, each starting inactive.
                var indicator = Obj("Indicator" + i, game.subcomponents, false).AddComponent<PlayerIndicator>();
                indicator.rectTransform = indicator.gameObject.AddComponent<RectTransform>();
                indicator.colorCircle = indicator.gameObject.AddComponent<Image>();
                game.playerIndicators.Add(indicator);
            }
            game.localIndicator = Color.yellow;
            game.remoteIndicator = Color.white;
            game.powerupButton = Btn(game, "Powerup", game.OnButtonActivatePowerup);
            var slot = Add<SlorMachineAnimator>("SlotMachine", game.powerupButton.gameObject);
            slot.uiGame = game;
            game.SlotAnimator = slot.gameObject.AddComponent<Animator>();
            foreach (PowerupType type in Enum.GetValues(typeof(PowerupType)))
            {
                // None gets no slot icon or slot state.
                if (type == PowerupType.None)
                    continue;
                game.powerupBtnData.Add(new PowerupIconData { type = type, clipName = "Slot" + type });
                // Each powerup gets a state named "Slot" plus the type name, lasting 1 and passing
                // OnItemRandomized. The icon entry above stores the same name as its clipName.
                game.SlotAnimator.AddState("Slot" + type, 1, "OnItemRandomized");
            }
            Btn(game, "Quit", game.OnButtonQut);

            var result = Panel<UiPanel_Result>(panels, go, "Result");
            result.sResult = states.GetComponent<GameState_Result>();
            result.timeLabel = Label(result.gameObject, "Time");
            result.highscoreObject = Label(result.gameObject, "HighScore", "Best time!").gameObject;
            result.highscoreObject.SetActive(false);
            for (int i = 1; i <= 4; i++)
            {
                result.leaderboard.Add(Label(result.gameObject, "Place" + i));
                // Each result avatar is a full racer skin built by the same Skin helper, hidden
                // until used.
                var avatar = Skin(result.gameObject, "Avatar" + i);
                avatar.gameObject.SetActive(false);
                result.leaderboardAvatars.Add(avatar);
            }
            result.meColor = Color.yellow;
            result.enemyColor = Color.white;
            Btn(result, "Menu", result.OnButtonGoToMenu);

            // The Empty panel is added last; ViewReferences keeps the order in which all panels
            // were built.
            Panel<UiPanel_Empty>(panels, go, "Empty");
            ui.ViewReferences = panels.ToArray();

            // The tip label and the tutorial camera are not children of the main panel, so they
            // are not hidden with it; both start inactive.
            main.tutorialObject = Label(go, "Tip", "Tap to switch colour, fly through the gates of your colour").gameObject;
            main.tutorialObject.SetActive(false);
            main.tutorialCamera = Obj("TutorialCamera", root, false);
            main.tutorialCamera.AddComponent<Camera>();
            // BuildPopups finds this container by the name "Popups".
            Obj("Popups", go);
            return ui;
        }

        static T Popup<T>(GameObject prefabs, PopupType type, string title) where T : BasePopup
        {
            // Popups are named after their type, for example "CancelGamePopup", and are built
            // under the prefab holder as templates.
            var popup = Add<T>(type + "Popup", prefabs);
            popup.Type = type;
            popup.gameObject.AddComponent<CanvasGroup>();
            var animator = popup.gameObject.AddComponent<Animator>();
            // Show and Hide each last 0.25 and pass OnShowed and OnHided.
            animator.AddState("Show", .25f, "OnShowed");
            animator.AddState("Hide", .25f, "OnHided");
            Label(popup.gameObject, "Title", title);
            return popup;
        }

        static void BuildPopups(GameObject root, GameObject prefabs, Transform container)
        {
            var cancel = Popup<CancelGamePopup>(prefabs, PopupType.CancelGame, "Quit the race?");
            Btn(cancel, "CancelGame", cancel.OnButtonCancelGame);
            Btn(cancel, "BackToGame", cancel.OnButtonBackToGame);

            var more = Popup<MoreGamesPopup>(prefabs, PopupType.MoreGames, "More games");
            more.iOSRexUrl = "https://apps.apple.com/app/rex/id1000000001";
            more.iOSSnatchUrl = "https://apps.apple.com/app/snatch/id1000000002";
            more.androidRexUrl = "https://play.google.com/store/apps/details?id=com.example.rex";
            more.androidSnatchUrl = "https://play.google.com/store/apps/details?id=com.example.snatch";
            Btn(more, "Rex", more.OpenRexStore);
            Btn(more, "Snatch", more.OpenSnatchStore);
            Btn(more, "Close", more.OnButtonClose);

            var tutorial = Popup<TutorialPopup>(prefabs, PopupType.Tutorial, "How to play");
            Btn(tutorial, "Close", tutorial.OnButtonClose);

            var tooltip = Add<Tooltip>("TooltipPopup", prefabs);
            tooltip.label = Label(tooltip.gameObject, "Tooltip");
            var animator = tooltip.gameObject.AddComponent<Animator>();
            // The tooltip's only state is also its default state. It runs for 1.5 and passes
            // OnHided.
            animator.AddState("Tooltip", 1.5f, "OnHided");
            animator.defaultState = "Tooltip";

            var waiting = Add<WaitingPopup>("WaitingPopup", prefabs);
            waiting.label = Label(waiting.gameObject, "Waiting");

            var manager = Add<PopupManager>("PopupManager", root);
            manager.popupContainer = container;
            // Only these three typed popups go in popupReferences. The tooltip and waiting popups
            // are kept separately as plain GameObjects.
            manager.popupReferences = new List<BasePopup> { cancel, more, tutorial };
            manager.tooltipPopupRef = tooltip.gameObject;
            manager.watingPopupRef = waiting.gameObject;
        }
    }
}
