/*
 * Covers two camera effects: CameraShake's one-at-a-time shake, reached through its static action
 * handle, and CameraController.SetFov, which eases an orthographic size to a target over about a
 * second.
 */
using UnityEngine;
using Xunit;

public class CameraTests : TestWorld
{
    [Fact]
    public void CameraShake_shakes_once_at_a_time_and_returns_to_its_pose()
    {
        var camera = new GameObject("Main Camera");
        // The camera is kept inactive until its settings and start pose are in place.
        camera.SetActive(false);
        camera.AddComponent<CameraShake>().settings = new[] { new ShakeSetings { baseShake_intensity = 0.1f, shake_decay = 0.02f } };
        camera.transform.localPosition = new Vector3(1, 2, -10);
        var rotation = camera.transform.localRotation;
        camera.SetActive(true);
        CameraShake.action.Shake(ShakeType.WrongMove);
        Host.Frame();
        Assert.NotEqual(new Vector3(1, 2, -10), camera.transform.localPosition);
        // A second Shake while the first is running must not stack, and after 0.2 s the pose is
        // back exactly at (1, 2, -10) with the original rotation.
        CameraShake.action.Shake(ShakeType.WrongMove);
        Host.Wait(0.2f);
        Assert.Equal((new Vector3(1, 2, -10), rotation), (camera.transform.localPosition, camera.transform.localRotation));
    }

    [Fact]
    public void SetFov_eases_the_main_camera_to_the_target_size_in_a_second()
    {
        var main = new GameObject("Main Camera") { tag = "MainCamera" };
        var camera = main.AddComponent<Camera>();
        camera.orthographicSize = 5;
        main.AddComponent<CameraController>().SetFov(8);
        Host.Wait(0.5f);
        // Halfway through, the size eased from 5 toward 8 must be strictly between them, here 6 to
        // 7.
        Assert.InRange(camera.orthographicSize, 6, 7);
        Host.Wait(0.6f);
        Assert.Equal(8, camera.orthographicSize);
    }
}
