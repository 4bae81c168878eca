/*
 * Moves a networked object rightward along the terrain during a race. InitBoot sends an RPC
 * through the server to every client, and InitBootRemotely then announces an InGamePlayer message
 * for the owner, activates the object, picks a curve offset and places it at x 0. An OnGameStarted
 * message starts the fly animation and movement, but only on clients where that RPC already ran.
 * Update deactivates the object once x reaches the race distance.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class BootController : Photon.MonoBehaviour
{
    public bool isRunning;
    public float currentSpeed = 5;
    private float normalSpeed = 6;
    private float currentAcceleration = 1;
    private CurveOffset _currentOffset;
    public Animator _skinAnimator;
    private bool isInitialized = false;

    public void InitBoot(string id)
    {
        photonView.RPC("InitBootRemotely", PhotonTargets.AllViaServer, id);
    }
    private void OnEnable()
    {
        QuickCall<OnGameStarted>.RegisterListener(OnGameStarted);
    
    }

    private void OnDisable()
    {
        QuickCall<OnGameStarted>.RemoveListner(OnGameStarted);

    }

    void Update()
    {
        if (!isRunning) return;
        
        // Speed is recomputed every frame, so the inspector value of currentSpeed is overwritten:
        // 6 times 1 gives 6 units per second.
        currentSpeed = normalSpeed * currentAcceleration;
        transform.position =
            Vector3.MoveTowards(transform.position, transform.position + Vector3.right, currentSpeed * Time.deltaTime);
        // Height follows the terrain at the new x: with height 2, xOffset 1 and factor 0.5, y
        // becomes 1.5.
        transform.position = new Vector3(transform.position.x,
            (MSingleton<TerrainGenerator>.Instance.GetHeight(transform.position.x) + _currentOffset.xOffset) *
            _currentOffset.xMultupllyFactor,
            0);

        if (transform.position.x >= MSingleton<Fasade>.Instance.gameData.raceDistance)
        {
            gameObject.SetActive(false);
            isRunning = false;
            if (photonView.isMine)
            {
               
                 gameObject.SetActive(false);
            }
        }
    }

    void OnGameStarted(OnGameStarted o)
    {
        if (isInitialized)
        {
            _skinAnimator.Play("Fly",0,0);
            isRunning = true;
        }
    }

    public CurveOffset GetOffset()
    {
        return _currentOffset;
    }
    [PunRPC]
    public void InitBootRemotely(string id)
    {
        QuickCall<InGamePlayer>.Invoke(new InGamePlayer(photonView.owner.NickName, null, photonView.owner.ID.ToString()));
        
        Debug.LogError("Boot " + id);
        
        gameObject.SetActive(true);
        isInitialized = true;
       
        _currentOffset = GameState_InGame.GetOffset(false);

        transform.position = new Vector3(0, _currentOffset.xOffset * _currentOffset.xMultupllyFactor, 0);
    }
}
