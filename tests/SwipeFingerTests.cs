/*
 * Checks that dragging the pointer down on a SwipeFinger shows a percentage label and reports that
 * percentage on release, while dragging up reports 0. The test builds the object hierarchy the
 * component uses, simulates the mouse with Input.SetMouse and advances one frame per pointer
 * sample.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SwipeFingerTests : TestWorld
{
    [Fact]
    public void A_drag_down_shows_its_percentage_and_reports_it_on_release_a_drag_up_reports_0()
    {
        var root = new GameObject("Canvas");
        // The hierarchy stays inactive while fields are assigned, so Unity does not start the
        // component until mainTransform, knob and onShooted are set.
        root.SetActive(false);
        var finger = new GameObject("SwipeFinger");
        finger.transform.SetParent(root.transform);
        finger.AddComponent<CanvasGroup>();
        finger.AddComponent<Animator>();
        var label = new GameObject("TextLabel").AddComponent<Text>();
        label.transform.SetParent(finger.transform);
        var knob = new GameObject("Knob");
        knob.transform.SetParent(finger.transform);
        var swipe = finger.AddComponent<SwipeFinger>();
        (swipe.mainTransform, swipe.knob) = (finger.transform, knob.transform);
        // The value -1 tells a real report of 0 apart from no report.
        var shot = -1;
        swipe.onShooted = percent => shot = percent;
        root.SetActive(true);

        void Pointer(float y, bool held)
        {
            Input.SetMouse(new Vector3(100, y, 0), held);
            Host.Frame();
        }
        Pointer(300, true);
        Pointer(200, true);
        Assert.Equal("50%", label.text);
        Pointer(200, false);
        Host.Wait(0.2f);
        // After release and a short wait, 50 has been reported and the label is cleared.
        Assert.Equal((50, ""), (shot, label.text));

        Pointer(300, true);
        Pointer(350, true);
        Pointer(350, true);
        // An upward drag shows no percentage.
        Assert.Equal("", label.text);
        Pointer(350, false);
        Assert.Equal(0, shot);
    }
}
