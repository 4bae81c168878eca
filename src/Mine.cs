/*
 * A networked mine dropped by one racer for another. The owner calls Initialize, which makes every
 * client run InitializeRemotely to place the mine at the spawner's x on the target's curve. The
 * mine never moves. On the owner, Update hits the target once it comes within 0.5 units, and a
 * three-second timeout ends it otherwise; both paths end in AutoDestroy, which has every client
 * play the explosion.
 */
using UnityEngine;

public class Mine : Photon.MonoBehaviour
{
    private InGamePlayer _spawnerPlayer;
    private InGamePlayer _targetPlayer;
    private CurveOffset _currentOffset;
    private Transform _target;
    public SpriteRenderer mainRenderer;
    public Color previewColor;


    public void Initialize(string spawnerID, string targetID)
    {
        photonView.RPC("InitializeRemotely", PhotonTargets.AllViaServer, spawnerID, targetID);
        // The timeout runs only on the calling client, and AutoDestroy sends the destroy only from
        // the owner.
        Invoke("AutoDestroy", 3);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.RocketLaunch);
    }

    void Update()
    {
        if (_currentOffset == null)
            return;

        if (photonView.isMine)
        {
            if (_target != null && Vector3.Distance(_target.position, transform.position) < 0.5f)
            {
                CancelInvoke("AutoDestroy");
                _targetPlayer.controller.OnGotAffectedByPowerup();
                AutoDestroy();
            }
        }
    }

    [PunRPC]
    public void InitializeRemotely(string spawnerID, string targetID)
    {
        _spawnerPlayer = PlayerManager.Instance.GePlayer(spawnerID);
        transform.position = _spawnerPlayer.controller.transform.position;

        string localPlayerID = PhotonNetwork.player.ID.ToString();
        if (localPlayerID != spawnerID && localPlayerID != targetID)
        {
            mainRenderer.color = previewColor;
        }

        // With the spawner as its own target, _currentOffset stays null, so Update returns at once
        // and only the timeout removes the mine.
        if (targetID != spawnerID)
        {
            _targetPlayer = PlayerManager.Instance.GePlayer(targetID);
            _target = _targetPlayer.controller.transform;
            _currentOffset = _targetPlayer.controller.GetOffset();

            // Example: terrain height 2 at this x, xOffset 0.5 and factor 1 give y = 2.5.
            transform.position = new Vector3(transform.position.x, (TerrainGenerator.Instance.GetHeight(transform.position.x) + _currentOffset.xOffset) * _currentOffset.xMultupllyFactor, 0);
        }
        else
        {
            _target = null;
        }
    }

    [PunRPC]
    public void DstroyRemotely()
    {
        if (photonView.isMine)
            PhotonNetwork.Destroy(gameObject);

        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Explosion);
        FxManager.Instance.CreateFx(FxType.Explosion, transform.position);
    }

    private void AutoDestroy()
    {
        // Until the destroy comes back from the server, the mine no longer looks for its target.
        _target = null;
        if (photonView.isMine)
            photonView.RPC("DstroyRemotely", PhotonTargets.AllViaServer);
    }
}
