/*
 * Drives the game's state machine and a menu preview avatar. Awake collects six state components
 * from one child object, registers them and wires the allowed transitions, so that Start can run
 * the machine from the init state. Update and FixedUpdate then forward each frame to whichever
 * state is current. Other code changes state through FsmTransition, and UpdateFakeAvatar swaps a
 * single spawned avatar in and out.
 */
using UnityEngine;

public class GamePlayManager : MonoBehaviour 
{
    public Transform fakeAvatarSpawnPoint;
    private GameObject _fakeAvatar;

    public ParticleSystem changeCharacterFx;

    private GameFSM _fsm;

    private GameState_Init _sInit;
    private GameState_MainMenu _sMainMenu;
    private GameState_Lobby _sLobby;
    private GameState_InGame _sInGame;
    private GameState_Result _sResult;
    private GameState_Settings _sSettings;

    void Awake()
    {
        // Find returns null when the child is absent, so this object must keep a child with
        // exactly this name that holds all six state components.
        GameObject obj = transform.Find("GameFsmStates").gameObject;
        _sInit     = obj.GetComponent<GameState_Init>();
        _sMainMenu = obj.GetComponent<GameState_MainMenu>();
        _sLobby    = obj.GetComponent<GameState_Lobby>();
        _sInGame   = obj.GetComponent<GameState_InGame>();
        _sResult   = obj.GetComponent<GameState_Result>();
        _sSettings = obj.GetComponent<GameState_Settings>();

        _fsm = new GameFSM();

        _fsm.AddState(_sInit);
        _fsm.AddState(_sMainMenu); 
        _fsm.AddState(_sLobby);
        _fsm.AddState(_sInGame);
        _fsm.AddState(_sResult);
        _fsm.AddState(_sSettings);

        // Transition keys are enum names, which FsmTransition also builds with ToString, so the
        // two always match. Settings and result lead only back to the main menu, and the game is
        // reached only from the lobby.
        _sInit.AddTransition    (new MTools.FsmTransition(GameFsmTransition.ToMainMenu.ToString(), _sMainMenu));
        _sMainMenu.AddTransition(new MTools.FsmTransition(GameFsmTransition.ToSettings.ToString(), _sSettings));
        _sSettings.AddTransition(new MTools.FsmTransition(GameFsmTransition.ToMainMenu.ToString(), _sMainMenu));
        _sMainMenu.AddTransition(new MTools.FsmTransition(GameFsmTransition.ToLobby.ToString(),    _sLobby));
        _sLobby.AddTransition   (new MTools.FsmTransition(GameFsmTransition.ToMainMenu.ToString(), _sMainMenu));
        _sLobby.AddTransition   (new MTools.FsmTransition(GameFsmTransition.ToGame.ToString(),    _sInGame));
        _sInGame.AddTransition  (new MTools.FsmTransition(GameFsmTransition.ToResult.ToString(),   _sResult) );
        _sInGame.AddTransition  (new MTools.FsmTransition(GameFsmTransition.ToMainMenu.ToString(), _sMainMenu));
        _sResult.AddTransition  (new MTools.FsmTransition(GameFsmTransition.ToMainMenu.ToString(), _sMainMenu));

        Application.targetFrameRate = 60;
    }

    void Start()
    {
        // Runs after Awake, so the state graph is complete before the machine enters the init
        // state.
        _fsm.RunFSM(_sInit);
    }

    void Update()
    {

        if (_fsm.CurrentState != null)
        {
            _fsm.CurrentState.OnUpdateState();
        }
    }

    void FixedUpdate()
    {
        if (_fsm.CurrentState != null)
        {
            _fsm.CurrentState.OnFixedUpdate();
        }
    }

    public void FsmTransition(GameFsmTransition transition)
    {
        _fsm.DoTransition(transition.ToString());
    }

    public void UpdateFakeAvatar (bool isVisible, Skin skin)
    {
        // The old avatar is destroyed first, so at most one exists, and passing false only clears
        // it.
        if (_fakeAvatar != null)
        {
            Destroy(_fakeAvatar);
        }

        if (isVisible)
        {
            _fakeAvatar = Fasade.Instance.skinManager.CreateSkin(skin.headID, skin.bodyID, skin.rocketID, true, fakeAvatarSpawnPoint);
        }
    }


}
