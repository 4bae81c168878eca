/*
 * Checks DestroyDelayed's delay of about three seconds, and that a network copy is removed only by
 * the client that owns its PhotonView.
 */
using UnityEngine;
using Xunit;

public class DestroyDelayedTests : TestWorld
{
    [Fact]
    public void RemovesAPlainObjectAfterItsDelay()
    {
        var spark = new GameObject("Spark");
        spark.AddComponent<DestroyDelayed>();
        Host.Wait(2.9f);
        // A destroyed Unity object compares as false, so asserting on the GameObject checks
        // whether it still exists.
        Assert.True(spark);
        Host.Wait(0.2f);
        Assert.False(spark);
    }

    [Fact]
    public void RemovesANetworkObjectOnlyOnItsOwner()
    {
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var prefab = new GameObject("Smoke");
        prefab.transform.SetParent(holder.transform);
        prefab.AddComponent<DestroyDelayed>().isNetworkObject = true;
        Resources.Register("Smoke", prefab);
        var own = PhotonNetwork.Instantiate("Smoke", Vector3.zero, Quaternion.identity, 0);
        var remote = new GameObject("RemoteSmoke");
        // An ownerId of 2 marks this copy as another client's, so it must survive the delay, while
        // the locally instantiated copy goes.
        remote.AddComponent<PhotonView>().ownerId = 2;
        remote.AddComponent<DestroyDelayed>().isNetworkObject = true;
        Host.Wait(3.1f);
        Assert.False(own);
        Assert.True(remote);
    }
}
