/*
 * Tests the MController/MView panel system with a two-value enum and a bare view. A switch fades
 * out the current view before the next one appears. A view's sub-controller shows its default
 * panel after its parent and hides it first. An extra MTransition keeps a view in transition until
 * its animation event arrives.
 */
using System.Linq;
using QUALARA;
using UnityEngine;
using Xunit;

public class PanelTests : TestWorld
{
    public enum Pane { A, B }
    public class Panels : MController<Pane> { }
    public class Panel : MView<Pane>
    {
        public Pane type;
        public override Pane Type => type;
    }

    readonly GameObject _root;

    /// <summary>
    /// The root stays inactive while controllers and views are wired, and each test activates it
    /// once setup is complete.
    /// </summary>
    public PanelTests() => (_root = new GameObject("Root")).SetActive(false);

    T Add<T>(Component parent) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        // A null parent puts the new object under the root.
        go.transform.SetParent(parent ? parent.transform : _root.transform);
        return go.AddComponent<T>();
    }

    Panels Controller(Component parent, params Pane[] types)
    {
        var controller = Add<Panels>(parent);
        // Each view is a child of its controller, in the order of the given types.
        controller.ViewReferences = types.Select(t => { var p = Add<Panel>(controller); p.type = t; return (MBaseView)p; }).ToArray();
        return controller;
    }

    static Panel View(Panels controller, int index) => (Panel)controller.ViewReferences[index];

    [Fact]
    public void The_next_panel_shows_only_after_the_current_one_has_faded_out()
    {
        var ui = Controller(null, Pane.A, Pane.B);
        Panel a = View(ui, 0), b = View(ui, 1);
        _root.SetActive(true);
        // Activating the root shows no panel until a switch.
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
        ui.SwitchPanel(Pane.A);
        Host.Wait(0.5f);
        ui.SwitchPanel(Pane.B);
        // Two 60 Hz frames into the switch, A is partly faded and B is still hidden.
        Host.Wait(2 / 60f);
        Assert.InRange(a.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
        Assert.False(b.gameObject.activeSelf);
        Host.Wait(0.5f);
        // After the fade, A is off, B is fully visible and B is the current view.
        Assert.Equal((false, 1f, b), (a.gameObject.activeSelf, b.GetComponent<CanvasGroup>().alpha, ui.CurrentView));
    }

    [Fact]
    public void A_sub_controller_shows_its_default_panel_after_its_parent_and_hides_it_first()
    {
        var ui = Controller(null, Pane.A, Pane.B);
        var sub = Controller(View(ui, 0), Pane.A);
        (sub.showDefaultPanel, View(ui, 0).subController) = (true, sub);
        var inner = View(sub, 0);
        _root.SetActive(true);
        ui.SwitchPanel(Pane.A);
        Host.Wait(0.1f);
        // At 0.1 s the parent is still appearing, so the inner panel has not shown yet.
        Assert.False(inner.gameObject.activeSelf);
        Host.Wait(0.5f);
        Assert.Equal(1f, inner.GetComponent<CanvasGroup>().alpha);
        ui.SwitchPanel(Pane.B);
        Host.Wait(0.5f);
        // Leaving A hides the inner panel and clears the sub-controller's current view.
        Assert.Equal((false, null), (inner.gameObject.activeSelf, sub.CurrentView));
    }

    [Fact]
    public void An_extra_transition_holds_the_panel_until_its_animation_reports_the_end()
    {
        var ui = Controller(null, Pane.A);
        var animator = Add<Animator>(View(ui, 0));
        // The Show state lasts one second and fires OnTransitionDone at its end.
        animator.AddState("Show", 1f, "OnTransitionDone");
        View(ui, 0).additionalTransitions.Add(animator.gameObject.AddComponent<MTransition>());
        _root.SetActive(true);
        ui.SwitchPanel(Pane.A);
        Host.Wait(0.5f);
        // At 0.5 s the view is still held in transition, waiting for the animation.
        Assert.True(View(ui, 0).isInTransition);
        Host.Wait(1f);
        Assert.False(View(ui, 0).isInTransition);
    }
}
