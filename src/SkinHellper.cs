/*
 * Applies skin sprites to a character's renderers and hides both flame objects on Awake. Non-local
 * skins are spread over four enemy sorting layers by a static counter that all instances share.
 * The ID overload looks each part up in the skin manager's lists and passes the results to the
 * data overload.
 */
using UnityEngine;
using System.Linq;

public class SkinHellper : MonoBehaviour 
{
    public GameObject fire_Yellow;
    public GameObject fire_Purple;
    public SpriteRenderer rendererArmL;
    public SpriteRenderer rendererArmR;
    public SpriteRenderer rendererBody;
    public SpriteRenderer rendererHead;
    public SpriteRenderer rendererLegL;
    public SpriteRenderer rendererLegR;
    public SpriteRenderer rendererRocket;
    public SpriteRenderer[] renderersToChangeLayer;
    private static readonly string[] enemyRenderingLayers = { "Enemy1", "Enemy2", "Enemy3", "Enemy4" };
    /// <summary>
    /// Shared by all instances and kept across calls: the first remote skin gets Enemy1, the fourth
    /// Enemy4 and the fifth Enemy1 again.
    /// </summary>
    private static int currentEnemyRenderLayer = 0;

    private void Awake()
    {
        fire_Yellow.SetActive(false);
        fire_Purple.SetActive(false);
    }

    public void ApplySkin (SkinData headData, SkinData bodyData, SkinData rocketData, bool isLocal)
    {
        

        if (!isLocal)
        {
            for (int i = 0; i < renderersToChangeLayer.Length; i++)
            {
                renderersToChangeLayer[i].sortingLayerName = enemyRenderingLayers[currentEnemyRenderLayer];
            }

            currentEnemyRenderLayer++;

            if (currentEnemyRenderLayer == enemyRenderingLayers.Length)
            {
                currentEnemyRenderLayer = 0;
            }
        }

			// A null part leaves that renderer's current sprite in place.
			if (headData != null)
			{
				rendererHead.sprite     = headData.sprites[0];
			}

			if (bodyData != null)
			{
				// Body sprites are read by position: arms at 0 and 1, torso at 2 and legs at 3 and
				// 4, so each body entry needs at least five sprites.
				rendererArmL.sprite     = bodyData.sprites[0];
				rendererArmR.sprite     = bodyData.sprites[1];
				rendererBody.sprite     = bodyData.sprites[2];
				rendererLegL.sprite     = bodyData.sprites[3];
				rendererLegR.sprite     = bodyData.sprites[4];
			}

			if (rocketData != null)
			{
				rendererRocket.sprite   = rocketData.sprites[0];
			}

    }

    public void ApplySkin(int headID, int bodyID, int rocketID, bool isLocal)
    {
        // SingleOrDefault gives null for an unknown ID, which leaves that part unchanged, and
        // throws if two entries share an ID.
        SkinData headData = Fasade.Instance.skinManager.headData.SingleOrDefault(o => o.id == headID);
        SkinData bodyData = Fasade.Instance.skinManager.bodyData.SingleOrDefault(o => o.id == bodyID);
        SkinData rocketData = Fasade.Instance.skinManager.rocketData.SingleOrDefault(o => o.id == rocketID);

        ApplySkin(headData, bodyData, rocketData, isLocal);
    }

    public void PlaySoundEyeBlink()
    {
        SoundManager.Instance.PlaySingleSfx (E_SFX_Single.EyeBlink);
    }
}
