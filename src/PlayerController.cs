/*
 * Runs one racer, human or bot, on every client. NetworkInit on the owner picks a skin and
 * broadcasts InitPlayer, which builds the skin, registers the racer and sets its curve offset.
 * OnGameStarted then sets isRunning, and from then on Update moves the racer right along the
 * terrain curve. Only the owner reads input, handles triggers and powerups and reports the finish.
 * Speed changes travel as RPCs, so every copy runs the same turbo and slow coroutines on
 * currentAcceleration.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class PlayerController : Photon.MonoBehaviour
{
    /// <summary>
    /// Identifies a bot in place of a Photon player ID; InitPlayer sets it, and it is reported when
    /// a bot finishes.
    /// </summary>
    public string bootID = string.Empty;
    public bool isBoot;
    public bool isRunning;
    public Color[] userNameLabelColors;

    /// <summary>
    /// While running, Update recomputes this every frame as normalSpeed × currentAcceleration, so
    /// values written elsewhere last only until the next frame.
    /// </summary>
    public float currentSpeed = 5;

    private float normalSpeed = 5f;
    /// <summary>
    /// 1 normally, 1.4 during turbo and 0.7 while slowed; for example 5 × 1.4 gives 7 units per
    /// second.
    /// </summary>
    private float currentAcceleration = 1;

    public Color remoteCollor;
    public Transform cameraLerpTarget;
    public ColorType currentColor;

    public int skinHeadID;
    public int skinBodyID;
    public int skinRocketID;

    public PlayerInfoLabel infoLabel;

    /// <summary>
    /// Null until InitPlayer has run on this client; Update, Mine and ProjectileRocket read it.
    /// </summary>
    private CurveOffset _currentOffset;

    public ParticleSystem smokeYellow;
    public ParticleSystem smokePurple;
    private ParticleSystem.EmissionModule _yellowEmmisionModule;
    private ParticleSystem.EmissionModule _purpleEmmisionModule;
    private Transform _skinSlot;
    public Animator _skinAnimator;
    private GameObject _skin;
    private GameObject _fire_Yellow;
    private GameObject _fire_Purple;

    public Animator glowYellow;
    public Animator glowPurple;
    public ParticleSystem collectParticles;
    public Color yellow;
    public Color purple;

    public Animator textFx;
    public SpriteRenderer textFxRenderer;
    public Sprite[] textFxSprites;

    public SpriteRenderer meterRenderer;
    /// <summary>
    /// OnPowerupCollected sets this, replacing any powerup still held, and ActivateCurrentPowerup
    /// resets it to None after use.
    /// </summary>
    private PowerupType _currentPowerup;
    public GameObject getHitFx;
    public GameObject boostFx;

    void Awake()
    {
        // The emission module is a handle onto its particle system, so toggling enabled on these
        // stored copies still takes effect.
        _yellowEmmisionModule = smokeYellow.emission;
        _purpleEmmisionModule = smokePurple.emission;
        // InitPlayer places the skin under this child, so Awake must have run before that RPC is
        // handled.
        _skinSlot = transform.Find("PlayerSlot");
    }

    void OnEnable()
    {
        QuickCall<OnGameStarted>.RegisterListener(OnGameStarted);

        if (photonView.isMine && !isBoot)
        {
            QuickCall<ActivateCurrentPowerup>.RegisterListener(ActivateCurrentPowerup);
        }
    }

    void OnDisable()
    {
        QuickCall<OnGameStarted>.RemoveListner(OnGameStarted);

        // A bot registered in OnEnable before InitPlayer set isBoot, so only ownership is checked.
        if (photonView.isMine)
        {
            QuickCall<ActivateCurrentPowerup>.RemoveListner(ActivateCurrentPowerup);
        }
    }

    private void OnGameStarted(OnGameStarted o)
    {
        // Every copy starts running here. Only the owning human gets yellow smoke and the meter,
        // which matches the yellow flame and meter colour InitPlayer gave it.
        _skinAnimator.Play("Fly", 0, 0);
        isRunning = true;
        if (photonView.isMine && !isBoot)
        {
            _yellowEmmisionModule.enabled = true;
            _purpleEmmisionModule.enabled = false;
            meterRenderer.enabled = true;
        }
    }

    public void NetworkInit(bool isBoot, string bootID, string playerName)
    {
        this.isBoot = isBoot;
        Skin skin;
        if (isBoot)
        {
            // Random.Range with ints excludes the upper bound, so any index from 0 to Count − 1
            // can be chosen.
            skin = Fasade.Instance.skinManager.skinSets[Random.Range(0, Fasade.Instance.skinManager.skinSets.Count)];
        }
        else
        {
            skin = Fasade.Instance.skinManager.currentSkin;
        }

        // AllViaServer relays through the server, so every client, the sender included, runs
        // InitPlayer.
        photonView.RPC(
            "InitPlayer",
            PhotonTargets.AllViaServer, 
            playerName, 
            skin.headID, 
            skin.bodyID,
            skin.rocketID,
            bootID,
            isBoot
        );
    }

    public CurveOffset GetOffset()
    {
        // Returns null if InitPlayer has not yet run on this client.
        return _currentOffset;
    }
    
    void Update()
    {
        if (!isRunning)
            return;

        currentSpeed = normalSpeed * currentAcceleration;


        // MoveTowards caps the step at currentSpeed × deltaTime; at 5 units per second and 60 fps
        // the racer moves about 0.083 units right each frame.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + Vector3.right, currentSpeed * Time.deltaTime);
        // Y is then snapped onto the curve: with height 1.5, xOffset 0.5 and factor 1, y = (1.5 +
        // 0.5) × 1 = 2.
        transform.position = new Vector3(transform.position.x, (TerrainGenerator.Instance.GetHeight(transform.position.x) + _currentOffset.xOffset ) * _currentOffset.xMultupllyFactor, 0);

        if (photonView.isMine)
        {
            if (Input.GetMouseButtonDown(0) && !isBoot)
            {
                SwitchColor();
            }

            // Only the owner detects the finish. Deactivating the object first runs OnDisable and
            // stops its coroutines. Bots report under bootID and humans under their Photon player
            // ID.
            if (transform.position.x >= Fasade.Instance.gameData.raceDistance)
            {
                gameObject.SetActive(false);
                if (isBoot)
                {
                    Fasade.Instance.inGameState.FinishGameForCurrentPlayer(bootID, isBoot);
                }
                else
                {
                    Fasade.Instance.inGameState.FinishGameForCurrentPlayer(PhotonNetwork.player.ID.ToString(), isBoot);
                }
                isRunning = false;
            }
        }
    }

    public void FinishGameLocaly()
    {

    }

    void SwitchColor()
    {
        if (!photonView.isMine)
            return;

        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.SwitchColor);

        // Flips the colour: Purple becomes Yellow, and any other value becomes Purple.
        if (currentColor == ColorType.Purple)
        {
            currentColor = ColorType.Yellow;
            _fire_Yellow.SetActive(true);
            _fire_Purple.SetActive(false);

            _yellowEmmisionModule.enabled = true;
            _purpleEmmisionModule.enabled = false;
            meterRenderer.color = yellow;
        }
        else
        {
            currentColor = ColorType.Purple;
            _fire_Yellow.SetActive(false);
            _fire_Purple.SetActive(true);


            _yellowEmmisionModule.enabled = false;
            _purpleEmmisionModule.enabled = true;
            meterRenderer.color = purple;
        }

        // After the flip, each trigger within 1 unit that now matches the colour gives a boost,
        // which grows as the racer gets closer.
        Collider[] triggers = Physics.OverlapSphere(transform.position, 1f);

        if (triggers == null)
        {
            return;
        }

        foreach (Collider trigger in triggers)
        {
            if (trigger.tag == "ColorTrigger")
            {
                ColorTrigger colorTrigger = trigger.GetComponent<ColorTrigger>();

                if (colorTrigger != null && colorTrigger.currentColor == currentColor)
                {
                    float dist = Vector3.Distance(transform.position, colorTrigger.transform.position);
                    // A trigger 0.2 units away gives 0.8, clamped to 0.7, so 0.9 s of turbo and
                    // the second text sprite. One 0.5 away gives 0.5, so 0.7 s and the first
                    // sprite, because 0.5 is not above 0.5.
                    float force = Mathf.Clamp(1 - dist, 0.1f, 0.7f);

                    // Each matching trigger sends its own RPC. Because RpcGoodMove restarts the
                    // turbo coroutine, the duration from the last one is the one that counts.
                    photonView.RPC("RpcGoodMove", PhotonTargets.AllViaServer, force + 0.2f);
                    SoundManager.Instance.PlaySingleSfx(E_SFX_Single.MatchCollor);
                    SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Nitro);
                    collectParticles.Emit(15);
                    // Random.Range with ints gives a whole-degree tilt from −65 to 64.
                    textFx.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-65, 65));
                    textFxRenderer.sprite = force > 0.5f ? textFxSprites[1] : textFxSprites[0];
                    textFx.Play("Fx", 0, 0);

                    if (currentColor == ColorType.Purple)
                    {
                        glowPurple.Play("Collect", 0, 0);
                    }
                    else
                    {
                        glowYellow.Play("Collect", 0, 0);
                    }
                    colorTrigger.Dectivate();
                }
            }
        }
    }

    void OnTriggerEnter(Collider o)
    {
        // Bots and remote copies ignore triggers. Only the owning human's collisions count, and
        // their results reach other clients through RPCs.
        if (!photonView.isMine || isBoot)
            return;

        if (o.tag == "ColorTrigger")
        {
            ColorTrigger colorTrigger = o.GetComponent<ColorTrigger>();

            // Flying through a trigger that already matches the colour earns a 0.2 s turbo. A
            // wrong colour brings a 0.2 s slowdown and a camera shake.
            if (colorTrigger != null && colorTrigger.currentColor != currentColor)
            {
                CameraShake.action.Shake(ShakeType.WrongMove);
                photonView.RPC("RpcWrongMove", PhotonTargets.AllViaServer, 0.2f);
                SoundManager.Instance.PlaySingleSfx(E_SFX_Single.WrongMove);
            }
            else
            {
                SoundManager.Instance.PlaySingleSfx(E_SFX_Single.MatchCollor);
                SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Nitro);
                photonView.RPC("RpcGoodMove", PhotonTargets.AllViaServer, 0.2f);
                collectParticles.Emit(5);
                if (currentColor == ColorType.Purple)
                {
                    glowPurple.Play("Collect", 0, 0);
                }
                else
                {
                    glowYellow.Play("Collect", 0, 0);
                }
            }

            colorTrigger.Dectivate();
        }
        else if(o.tag == "PowerupTrigger")
        {
            PowerupItem item = o.GetComponent<PowerupItem>();
            // A powerup is collected only when the colours match, and a mismatch costs a 0.2 s
            // slowdown. Dectivate is called on the item in both cases.
            if (item.expectedColor == currentColor)
            {
                OnPowerupCollected();
            }
            else
            {
                SoundManager.Instance.PlaySingleSfx(E_SFX_Single.WrongMove);
                CameraShake.action.Shake(ShakeType.WrongMove);
                photonView.RPC("RpcWrongMove", PhotonTargets.AllViaServer, 0.2f);
            }

            item.Dectivate();
        }
    }

    void OnPowerupCollected()
    {
        if (isBoot)
            return;
        
        // Blast and Speed are always offered; the rest depend on race position.
        List<PowerupType> availablePowerups = new List<PowerupType>();
        PlayerRankStats stats = PlayerManager.Instance.GetRankStats();
        availablePowerups.Add(PowerupType.Blast);
        availablePowerups.Add(PowerupType.Speed);



        // A leader with nobody behind gets five choices, each 1 in 5. A leader with someone behind
        // gets Blast, Speed or Mine, 1 in 3 each. With more racers ahead than behind, the choices
        // are Blast, Speed and both rockets, 1 in 4 each. Anyone else gets all five.
        if (stats.rank == 1)
        {
            if (stats.playersBehind == 0)
            {
                availablePowerups.Add(PowerupType.Mine);
                availablePowerups.Add(PowerupType.RocketPurple);
                availablePowerups.Add(PowerupType.RocketYellow);
            }
            else
            {
                availablePowerups.Add(PowerupType.Mine);
            }
        }
        else if (stats.playersInFront > stats.playersBehind)
        {
            availablePowerups.Add(PowerupType.RocketPurple);
            availablePowerups.Add(PowerupType.RocketYellow);
        }
        else
        {
            availablePowerups.Add(PowerupType.Mine);
            availablePowerups.Add(PowerupType.RocketPurple);
            availablePowerups.Add(PowerupType.RocketYellow);
        }



        _currentPowerup = availablePowerups[Random.Range(0, availablePowerups.Count)];

        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.PowerupCollected);
        QuickCall<OnPowerupCollected>.Invoke(new OnPowerupCollected(_currentPowerup));
        collectParticles.Emit(5);
    }

    void ActivateCurrentPowerup(ActivateCurrentPowerup obj)
    {
        // Nothing happens unless a powerup is held, and it is cleared at the end, so each
        // collection can be fired once.
        if (_currentPowerup == PowerupType.None || !photonView.isMine)
            return;

        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.ActivatePowerup);

        string fromPlayerID = PhotonNetwork.player.ID.ToString();
        string toPlayerID = null;

        switch (_currentPowerup)
        {
            case PowerupType.RocketYellow:
                // A rocket goes to the next racer, or back to the user when there is none. The
                // last Initialize argument is the colour: 0 gives a yellow rocket and 1 a purple
                // one, as ProjectileRocket reads it.
                InGamePlayer nextPlayer = PlayerManager.Instance.GetNextPlayer(1f);
                toPlayerID = nextPlayer == null ? fromPlayerID : nextPlayer.photonPlayerID;

                  // PhotonNetwork.Instantiate creates the object on every client from the prefab
                  // with this name.
                  GameObject rocket = PhotonNetwork.Instantiate("Rocket", transform.position, Quaternion.identity, 0);
                rocket.GetComponent<ProjectileRocket>().Initialize(fromPlayerID, toPlayerID, 0);
           
            break;

            case PowerupType.RocketPurple:
                nextPlayer = PlayerManager.Instance.GetNextPlayer(1f);
                toPlayerID = nextPlayer == null ? fromPlayerID : nextPlayer.photonPlayerID;

                rocket = PhotonNetwork.Instantiate("Rocket", transform.position, Quaternion.identity, 0);
                rocket.GetComponent<ProjectileRocket>().Initialize(fromPlayerID, toPlayerID, 1);
                break;

            case PowerupType.Speed:
                // Stopping it by name first restarts the 1.5 s boost-effect timer when boosts come
                // one after another. The speed itself comes from the 0.6 s turbo RPC.
                StopCoroutine("DisableBoostFxOverTime");
                StartCoroutine("DisableBoostFxOverTime");
                boostFx.SetActive(true);
                SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Boost);
                photonView.RPC("RpcGoodMove", PhotonTargets.AllViaServer, 0.6f);
                break;

            case PowerupType.Blast:
                // The RPC goes to this racer's view on every client, so each client runs
                // ActivateBlast around its own copy of this racer.
                photonView.RPC("ActivateBlast", PhotonTargets.AllViaServer, PhotonNetwork.player.ID.ToString());
                break;

            case PowerupType.Mine:
                // A mine goes to the racer behind. When there is none it targets the user, never
                // arms and simply times out.
                InGamePlayer prevPlayer = PlayerManager.Instance.GetPreviousPlayer(1f);
                toPlayerID = prevPlayer == null ? fromPlayerID : prevPlayer.photonPlayerID;

                GameObject mine = PhotonNetwork.Instantiate("Mine", transform.position, Quaternion.identity, 0);
                mine.GetComponent<Mine>().Initialize(fromPlayerID, toPlayerID);
                break;
        }

        _currentPowerup = PowerupType.None;
    }

    private IEnumerator DisableBoostFxOverTime()
    {
        yield return new WaitForSeconds(1.5f);
        boostFx.SetActive(false);
    }

    public void OnGotAffectedByPowerup()
    {
        // Any client may call this. The RPC slows every copy of this racer for 0.5 s and plays the
        // hit effects.
        photonView.RPC("RpcGetHit", PhotonTargets.AllViaServer, 0.5f);
    }

    private IEnumerator PlayGetHitFx()
    {
        getHitFx.SetActive(true);

        yield return new WaitForSeconds(2);

        getHitFx.SetActive(false);
    }

    IEnumerator TurboCorutine(float t)
    {
        // Every start is preceded by stopping both coroutines by name, so only one of them changes
        // currentAcceleration at a time. StopCoroutine with a string finds only coroutines started
        // with that same string.
        currentAcceleration = 1.4f;
        yield return new WaitForSeconds(t);
        currentAcceleration = 1f;
    }

    IEnumerator SlowCorutine(float t)
    {
        // 5 × 0.7 gives 3.5 units per second until the delay ends.
        currentAcceleration = 0.7f;
        yield return new WaitForSeconds(t);
        currentAcceleration = 1f;
    }

    void BootLoop()
    {
        // Runs on every copy of a bot but acts only on the owner, so one client drives each bot.
        // Random.Range(0, 3) gives 0, 1 or 2, so one tick in three is a 0.2 s slowdown; the rest
        // give a turbo of 0.2 to 0.9 s.
        if (isBoot && photonView.isMine)
        {
            if (Random.Range(0, 3) == 0)
            {
                photonView.RPC("RpcWrongMove", PhotonTargets.AllViaServer, 0.2f);
            }
            else
            {
                photonView.RPC("RpcGoodMove", PhotonTargets.AllViaServer, Random.Range(0, 0.7f) + 0.2f);
            }
        }
    }


    [PunRPC]
    public void InitPlayer(string name, int headId, int bodyId, int rocketID, string bootID, bool bootMode)
    {
        this.bootID = bootID;
        isBoot = bootMode;
        bool isLocal;
        if (photonView.isMine && !bootMode)
            isLocal = true;
        else
            isLocal = false;

        GameObject skin = Fasade.Instance.skinManager.CreateSkin
            (
                headId,
                bodyId,
                rocketID,
                isLocal,
                _skinSlot
            );

        _skinAnimator = skin.GetComponent<Animator>();

        skinHeadID = headId;
        skinBodyID = bodyId;
        skinRocketID = rocketID;

        SkinHellper skinHelper = skin.GetComponent<SkinHellper>();
        _fire_Yellow = skinHelper.fire_Yellow;
        _fire_Purple = skinHelper.fire_Purple;
        

        if (isBoot)
        {
            // Bots begin their random moves after 9 s and repeat every 5, 6 or 7 s, chosen once,
            // since Random.Range with ints excludes 8.
            InvokeRepeating("BootLoop", 9, Random.Range(5, 8));
            // Bots register under the given name and bootID. Humans register under the owner's
            // nickname and Photon ID, the same ID strings that projectile targets and finish
            // reports use.
            QuickCall<InGamePlayer>.Invoke(new InGamePlayer(name, this, bootID));
        }
        else
        {
            QuickCall<InGamePlayer>.Invoke(new InGamePlayer(photonView.owner.NickName, this, photonView.owner.ID.ToString()));
        }

        if (photonView.isMine && !isBoot)
        {
            // The owner's own racer replaces the menu preview avatar, which is removed here.
            Fasade.Instance.gameplayManager.UpdateFakeAvatar(false, Fasade.Instance.skinManager.currentSkin);
            meterRenderer.color = yellow;
            _fire_Yellow.SetActive(true);
            _fire_Purple.SetActive(false);
            _currentOffset = GameState_InGame.GetOffset(true);
            infoLabel.Init (name, true);
            QuickCall<OnLocalPlayerCreated>.Invoke(new OnLocalPlayerCreated(this));
        }
        else
        {
            skin.transform.localScale = Vector3.one * 0.85f;
            _fire_Yellow.SetActive(false);
            _fire_Purple.SetActive(false);
            _currentOffset = GameState_InGame.GetOffset(false);
            infoLabel.Init(name, false);
        }

        _yellowEmmisionModule.enabled = false;
        _purpleEmmisionModule.enabled = false;

        // Before the race, y ignores terrain height: xOffset 0.5 with factor 1 starts the racer at
        // (0, 0.5), and the first running Update snaps it onto the curve.
        transform.position = new Vector3(0, _currentOffset.xOffset * _currentOffset.xMultupllyFactor, 0);
    }

    [PunRPC]
    public void RpcGoodMove(float t)
    {
        currentSpeed = 1f;
        // Finished racers are deactivated, and a coroutine cannot start on an inactive object, so
        // RPCs that arrive after the finish are skipped.
        if (gameObject.activeSelf)
        {
            StopCoroutine("TurboCorutine");
            StopCoroutine("SlowCorutine");
            StartCoroutine("TurboCorutine", t);
        }
    }

    [PunRPC]
    public void RpcWrongMove(float t)
    {
        currentSpeed = 1f;
        if (gameObject.activeSelf)
        {
            StopCoroutine("TurboCorutine");
            StopCoroutine("SlowCorutine");
            StartCoroutine("SlowCorutine", t);
        }
    }

    [PunRPC]
    public void RpcGetHit(float slowDownTime)
    {
        // Every client plays the sound and hit effect, but only the owner's camera shakes. The
        // slowdown replaces any turbo that is running.
        if (photonView.isMine)
        {
            CameraShake.action.Shake(ShakeType.WrongMove);
        }
        SoundManager.Instance.PlaySingleSfx (E_SFX_Single.Explosion);
        StartCoroutine("PlayGetHitFx");
        currentSpeed = 1;
        StopCoroutine("TurboCorutine");
        StopCoroutine("SlowCorutine");
        StartCoroutine("SlowCorutine", slowDownTime);
    }

    [PunRPC]
    public void ActivateBlast(string blastOwnerID)
    {
        if (photonView.isMine)
        {
            SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Explosion);
        }

        // Each client shows the blast just ahead of its copy of the user and asks for affected
        // players by the owner's ID, with a range argument of 3.
        FxManager.Instance.CreateFx(FxType.Blast, transform.position + new Vector3(0.35f, 0, 0));

        List<InGamePlayer> players = PlayerManager.Instance.GetPlayersInAreaOfUser(blastOwnerID, 3f);

        if (players == null || players.Count == 0)
            return;

        foreach (var item in players)
        {
            // Each client hits only racers it owns, and only the first of them in the list, so a
            // single hit RPC goes out for each victim.
            if (item.controller.photonView.isMine)
            {
                item.controller.OnGotAffectedByPowerup();
                break;
            }
        }

    }
}
