/*
 * Destroys its object delay seconds after Awake; networked objects are destroyed through Photon by
 * their owner only, others locally.
 */
using UnityEngine;

public class DestroyDelayed : Photon.MonoBehaviour
{
    public bool isNetworkObject;
    public float delay=3;
  
    void Awake()
    {
        Invoke("DestroyObject", delay);
    }

    void DestroyObject()
    {
        if (isNetworkObject)
        {
            if (photonView.isMine)
                PhotonNetwork.Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject);      
        }
    }
  
}
