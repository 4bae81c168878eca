/*
 * A networked rocket fired by one racer at another. The owner's Initialize has every client run
 * InitializeRemotely, which sets the colour, starts the rocket at the spawner and picks the curve
 * it follows. The owner also arms a three-second timeout. Every copy then moves the rocket right.
 * On the owner, reaching the target within 0.5 units ends it, and it hurts the target only when
 * their colours differ.
 */
using UnityEngine;

public class ProjectileRocket : Photon.MonoBehaviour
{
    private InGamePlayer _spawnerPlayer;
    private InGamePlayer _targetPlayer;
    private CurveOffset _currentOffset;

    private Transform _target;
    public ColorType currentColor;
    public SpriteRenderer mainRenderer;
    public Sprite spriteYellow;
    public Sprite spritePurple;
    public SpriteRenderer[] sprites;
    public Color previewColor;

    public void Initialize(string spawnerID, string targetID, byte color)
    {
        photonView.RPC("InitializeRemotely", PhotonTargets.AllViaServer, spawnerID, targetID, color);
        Invoke("AutoDestroy", 3);
        SoundManager.Instance.PlaySingleSfx (E_SFX_Single.RocketLaunch);
    }

    void Update()
    {
        if (_currentOffset == null)
            return;

        // 7 units per second is the same as a racer on turbo (5 × 1.4), so the rocket closes the
        // gap only while the target is slower.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + Vector3.right, 7 * Time.deltaTime);
        transform.position = new Vector3(transform.position.x, (TerrainGenerator.Instance.GetHeight(transform.position.x) + _currentOffset.xOffset) * _currentOffset.xMultupllyFactor, 0);

        if (photonView.isMine)
        {

            if (_target != null && Vector3.Distance(_target.position, transform.position) < 0.5f)
            {
                CancelInvoke("AutoDestroy");

                // A target that already shows the rocket's colour is spared, but the rocket still
                // explodes.
                if (currentColor != _targetPlayer.controller.currentColor)
                {
                    _targetPlayer.controller.OnGotAffectedByPowerup();
                }

                AutoDestroy();
            }
        }
    }

    [PunRPC]
    public void InitializeRemotely(string spawnerID, string targetID, byte colorID)
    {
        _spawnerPlayer = PlayerManager.Instance.GePlayer(spawnerID);
        transform.position = _spawnerPlayer.controller.transform.position;

        string localPlayerID = PhotonNetwork.player.ID.ToString();
        if (localPlayerID != spawnerID && localPlayerID != targetID)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].color = previewColor;
            }
        }

        if (colorID == 0)
        {
            currentColor = ColorType.Yellow;
            mainRenderer.sprite = spriteYellow;
        }
        else
        {
            currentColor = ColorType.Purple;
            mainRenderer.sprite = spritePurple;
        }

        // When fired at its own spawner, the rocket has no target and follows the spawner's curve
        // until the timeout removes it.
        if (targetID == spawnerID)
        {
            _target = null;
            _currentOffset = _spawnerPlayer.controller.GetOffset();
        }
        else
        {
            _targetPlayer = PlayerManager.Instance.GePlayer(targetID);
            _target = _targetPlayer.controller.transform;
            _currentOffset = _targetPlayer.controller.GetOffset();
        }
    }

    [PunRPC]
    public void DstroyRemotely()
    {
        if (photonView.isMine)
            PhotonNetwork.Destroy(gameObject);

        SoundManager.Instance.PlaySingleSfx (E_SFX_Single.Explosion);
        FxManager.Instance.CreateFx(FxType.Explosion, transform.position);
    }

    private void AutoDestroy()
    {
        // Until the destroy comes back from the server, the rocket no longer looks for its target.
        _target = null;
        if(photonView.isMine)
            photonView.RPC("DstroyRemotely", PhotonTargets.AllViaServer);
    }
}
