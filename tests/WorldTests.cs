/*
 * Checks movement, camera and effect components by placing objects in a built scene, advancing
 * frames or seconds, and comparing positions within a tolerance. Helpers build an orthographic
 * main camera, sized 2D boxes, and joysticks whose private fields are set by reflection. The
 * expected numbers work out with a view half height of 5 on a 1080 by 1920 screen, so half the
 * view width is 5 × 1080/1920 = 2.8125.
 */
using System.Collections.Generic;
using DRADELIX;
using UnityEngine;
using Xunit;

public class WorldTests
{
    static Camera camera(Vector3 position, bool orthographic = true)
    {
        // Tags the camera MainCamera so that components looking up the main camera find it.
        GameObject go = new GameObject("Main Camera", typeof(Camera));
        go.tag = "MainCamera";
        go.transform.position = position;
        go.GetComponent<Camera>().orthographic = orthographic;
        return go.GetComponent<Camera>();
    }

    static BoxCollider2D box(string name, Vector3 position, Vector2 size)
    {
        BoxCollider2D b = new GameObject(name).AddComponent<BoxCollider2D>();
        b.transform.position = position;
        b.size = size;
        return b;
    }

    /// <summary>
    /// Passes when the two points are closer than the tolerance, and reports both points otherwise.
    /// </summary>
    static void near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", was " + actual);
    }

    [Fact]
    public void CameraFollowsAtItsStartOffset()
    {
        CameraFallow follow = null;
        Transform target = null;
        World.Load(() =>
        {
            // The camera starts 10 units back from a target at the origin, and that offset is
            // kept. A target at (50, 30, 0) therefore puts the camera at (50, 30, −10).
            follow = camera(new Vector3(0, 0, -10)).gameObject.AddComponent<CameraFallow>();
            follow.targetTransform = target = new GameObject("Target").transform;
        });
        target.position = new Vector3(50, 30, 0);
        Engine.RunFrame();
        near(new Vector3(50, 30, -10), follow.transform.position);
    }

    [Fact]
    public void CameraFollowIsClampedToTheBounds()
    {
        CameraFallow follow = null;
        Transform target = null;
        World.Load(() =>
        {
            follow = camera(new Vector3(0, 0, -10)).gameObject.AddComponent<CameraFallow>();
            follow.targetTransform = target = new GameObject("Target").transform;
            follow.Bounds = box("Bounds", Vector3.zero, new Vector2(20, 20));
        });
        target.position = new Vector3(50, -30, 0);
        Engine.RunFrame();
        // A 20 by 20 box at the origin spans ±10. With a half height of 5 and a half width of
        // 2.8125, x clamps to 10 − 2.8125 and y to −10 + 5 = −5.
        near(new Vector3(10 - 5 * 1080f / 1920, -5, -10), follow.transform.position);
    }

    [Fact]
    public void CameraFullForcesTheAspect()
    {
        Camera cam = null;
        World.Load(() =>
        {
            cam = camera(Vector3.zero);
            // The forced aspect is 640/1136, and the null entry in the camera list is passed over.
            cam.gameObject.AddComponent<DRADELIX_CameraFull>().cameras = new[] { cam, null };
        });
        Assert.Equal(640f / 1136, cam.aspect, 4);
    }

    [Fact]
    public void ClampBoundKeepsTheObjectInsideTheBox()
    {
        ClampBound clamp = null;
        World.Load(() =>
        {
            BoxCollider2D moving = box("Player", Vector3.zero, new Vector2(2, 2));
            clamp = moving.gameObject.AddComponent<ClampBound>();
            clamp.moveObjBox = moving;
            // The background spans x −5 to 15 and y −5 to 5. The 2 by 2 player has a half size of
            // 1, so its center clamps to x −4..14 and y −4..4. That turns (50, −50) into (14, −4),
            // while (3, 1) stays.
            clamp.bgBounds = box("Background", new Vector3(5, 0, 0), new Vector2(20, 10));
        });
        clamp.transform.position = new Vector3(50, -50, 0);
        Engine.RunFrame();
        near(new Vector3(14, -4, 0), clamp.transform.position);
        clamp.transform.position = new Vector3(3, 1, 0);
        Engine.RunFrame();
        near(new Vector3(3, 1, 0), clamp.transform.position);
    }

    [Fact]
    public void FallowTargetKeepsItsOffset()
    {
        FallowTarget follow = null;
        World.Load(() =>
        {
            follow = new GameObject("Shadow").AddComponent<FallowTarget>();
            follow.transform.position = new Vector3(1, -1, 0);
            follow.targetTransform = new GameObject("Hero").transform;
        });
        // The start offset (1, −1, 0) from the target is kept: (4, 4, 2) + (1, −1, 0) = (5, 3, 2).
        follow.targetTransform.position = new Vector3(4, 4, 2);
        Engine.RunFrame();
        near(new Vector3(5, 3, 2), follow.transform.position);
    }

    [Fact]
    public void MoveRandomWandersTowardARandomTarget()
    {
        MoveRandom wander = null;
        World.Load(() =>
        {
            // A fixed seed makes the random target and think count repeat.
            Random.InitState(7);
            wander = new GameObject("Wanderer").AddComponent<MoveRandom>();
        });
        Vector3 target = wander.targetPosition;
        // The think count is between 99 and 499. The target lies on the x axis, nonzero and within
        // ±200.
        Assert.InRange(wander.timethink, 99, 499);
        Assert.True(target.x != 0 && Mathf.Clamp(target.x, -200, 200) == target.x && target.y == 0);
        Vector3 before = wander.transform.position;
        int think = wander.timethink;
        // One second is 60 frames, so the count drops by 60 and the target holds. The wanderer
        // covers 3 units and ends up facing the target.
        Engine.Run(1);
        Assert.Equal(think - 60, wander.timethink);
        Assert.Equal(target, wander.targetPosition);
        Assert.Equal(3, Vector3.Distance(before, wander.transform.position), 1);
        Assert.True(Vector3.Angle(wander.transform.forward, target - wander.transform.position) < 5);
        // A count of 0 picks a new target on the next frame.
        wander.timethink = 0;
        Engine.RunFrame();
        Assert.NotEqual(target, wander.targetPosition);
    }

    [Fact]
    public void MoveTargetWalksTheWaypointsAndStops()
    {
        MoveTarget walker = null;
        World.Load(() =>
        {
            walker = new GameObject("Walker").AddComponent<MoveTarget>();
            walker.targetPositions = new List<Vector3> { new Vector3(0, 0, 3), new Vector3(3, 0, 3) };
        });
        // The walker moves at 3 units per second, so half a second reaches z 1.5 on the way to the
        // first waypoint.
        Engine.Run(0.5f);
        near(new Vector3(0, 0, 1.5f), walker.transform.position, 0.1f);
        // After the last waypoint, it faces +x, the way from (0, 0, 3) to (3, 0, 3), and then
        // stops moving.
        Engine.Run(5);
        Vector3 end = walker.transform.position;
        Assert.True(Vector3.Distance(end, new Vector3(3, 0, 3)) < 0.5f);
        Assert.True(Vector3.Angle(walker.transform.forward, new Vector3(1, 0, 0)) < 15);
        Engine.Run(1);
        Assert.Equal(end, walker.transform.position);
    }

    [Fact]
    public void MouseDragFollowsTheMouseWhileHeld()
    {
        MouseDrag drag = null;
        Camera cam = null;
        World.Load(() =>
        {
            cam = camera(new Vector3(0, 0, -10));
            drag = new GameObject("Card").AddComponent<MouseDrag>();
            drag.transform.position = new Vector3(1, 1, 0);
        });
        Input.mousePosition = cam.WorldToScreenPoint(new Vector3(1.5f, 1, 0));
        Input.SetMouseButton(0, true);
        // The press is half a unit right of the card, and that grab offset is kept while the mouse
        // moves.
        drag.SendMessage("OnMouseDown");
        // The view is 10 units high over 1920 px, so 192 px is 1 unit and 108 px is 0.5625 unit.
        // The card therefore moves to (1.5625, 2, 0).
        Input.mousePosition += new Vector3(108, 192, 0);
        Engine.RunFrame();
        near(new Vector3(1 + 0.5625f, 2, 0), drag.transform.position);
        // After the button is released, further mouse movement is ignored.
        Input.SetMouseButton(0, false);
        Engine.RunFrame();
        Input.mousePosition += new Vector3(500, 0, 0);
        Engine.RunFrame();
        near(new Vector3(1 + 0.5625f, 2, 0), drag.transform.position);
    }

    static UGUIJoystick joystick(Vector2 knob)
    {
        GameObject go = new GameObject("Joystick", typeof(RectTransform));
        UGUIJoystick stick = go.AddComponent<UGUIJoystick>();
        RectTransform area = (RectTransform)go.transform;
        area.sizeDelta = new Vector2(200, 200);
        // The viewport field is private, so reflection sets it. The 200 by 200 area gives the knob
        // a radius of 100.
        typeof(UGUIJoystick).GetField("rectT_Viewport", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(stick, area);
        stick.rectT_Joy = (RectTransform)new GameObject("Knob", typeof(RectTransform)).transform;
        stick.rectT_Joy.anchoredPosition = knob;
        return stick;
    }

    static T driven<T>(UGUIJoystick stick, GameObject player) where T : MonoBehaviour
    {
        T mover = player.AddComponent<T>();
        System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        // The mover's joystick and player fields are private, so they are set by reflection.
        typeof(T).GetField("joystick", flags).SetValue(mover, stick);
        typeof(T).GetField("player", flags).SetValue(mover, player);
        return mover;
    }

    [Fact]
    public void JoystickKnobIsKeptInTheCircle()
    {
        UGUIJoystick stick = null;
        World.Load(() => stick = joystick(new Vector2(150, 0)));
        // (150, 0) is outside the radius of 100 and is pulled back to (100, 0). (30, −40) has
        // length 50 and is kept.
        stick.OnMoveChange(stick.rectT_Joy);
        Assert.Equal(new Vector3(100, 0, 0), (Vector3)stick.rectT_Joy.anchoredPosition);
        stick.rectT_Joy.anchoredPosition = new Vector2(30, -40);
        stick.OnMoveChange(stick.rectT_Joy);
        Assert.Equal(new Vector3(30, -40, 0), (Vector3)stick.rectT_Joy.anchoredPosition);
    }

    [Fact]
    public void JoystickMovesThePlayerInBothMoveTypes()
    {
        GameObject sprite = null, body = null;
        World.Load(() =>
        {
            UGUIJoystick stick = joystick(new Vector2(100, 50));
            driven<UGUIJoystickMove>(stick, sprite = new GameObject("Sprite"));
            driven<UGUIJoystickMove>(stick, body = new GameObject("Body")).moveType = UGUIJoystickMove.MoveType.GameObject3D;
        });
        // Knob (100, 50) over radius 100 gives the direction (1, 0.5). At 3 units per second, the
        // sprite reaches (3, 1.5, 0) on x and y, while the 3D body moves on x and z to (3, 0,
        // 1.5).
        Engine.Run(1);
        near(new Vector3(3, 1.5f, 0), sprite.transform.position, 0.1f);
        near(new Vector3(3, 0, 1.5f), body.transform.position, 0.1f);
    }

    [Fact]
    public void JoystickTurnsThePlayerTowardTheKnob()
    {
        GameObject player = null;
        UGUIJoystick stick = null;
        World.Load(() =>
        {
            stick = joystick(new Vector2(100, 0));
            driven<UGUIJoystickRotate>(stick, player = new GameObject("Ship"));
        });
        // The ship turns gradually: after 0.05 s its up axis has started toward the knob, and
        // after 3 s it points along it.
        Engine.Run(0.05f);
        Assert.True(player.transform.up.x > 0.2f);
        Engine.Run(3);
        near(new Vector3(1, 0, 0), player.transform.up);
        stick.rectT_Joy.anchoredPosition = new Vector2(0, 100);
        Engine.Run(0.05f);
        Assert.True(player.transform.up.y > 0.2f);
        Engine.Run(3);
        near(new Vector3(0, 1, 0), player.transform.up);
    }

    [Fact]
    public void CurveScaleFollowsTheCurveAndLoops()
    {
        CurveScale looping = null, once = null;
        World.Load(() =>
        {
            looping = new GameObject("Loop").AddComponent<CurveScale>();
            once = new GameObject("Once").AddComponent<CurveScale>();
            once.isLoop = false;
            looping.aCurve = once.aCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 2));
            looping.scaleSpeed = once.scaleSpeed = 0.5f;
        });
        // The curve runs from 1 to 2 over one unit of curve time, advancing 0.5 units per second,
        // so after 1 s the scale is 1.5.
        Engine.Run(1);
        Assert.Equal(1.5f, looping.transform.localScale.x, 1);
        // At 2.1 s, the looping one has wrapped past the end and is near 1 again. The one-shot
        // holds the end value 2 on every axis.
        Engine.Run(1.1f);
        Assert.True(looping.transform.localScale.x < 1.1f);
        Assert.Equal(2, once.transform.localScale.x, 3);
        Assert.Equal(once.transform.localScale.x, once.transform.localScale.z);
    }

    [Fact]
    public void ShakeAnimShakesThenReturns()
    {
        ShakeAnim shake = null;
        World.Load(() =>
        {
            shake = new GameObject("Screen").AddComponent<ShakeAnim>();
            shake.transform.position = new Vector3(2, 2, 0);
        });
        // A shake of 1 moves the local position by at most 0.4. Within 0.4 s, the shake reaches 0
        // and the position returns exactly.
        shake.shake = 1;
        Engine.RunFrame();
        Vector3 offset = shake.transform.localPosition - new Vector3(2, 2, 0);
        Assert.True(offset.magnitude > 0 && offset.magnitude <= 0.4f);
        Engine.Run(0.4f);
        Assert.Equal(0, shake.shake);
        near(new Vector3(2, 2, 0), shake.transform.localPosition, 0.0001f);
    }

    [Fact]
    public void DestroyOutCameraRemovesWhatLeavesTheView()
    {
        DestroyOutCamera inside = null, outside = null, behind = null;
        Camera cam = null;
        World.Load(() =>
        {
            cam = camera(new Vector3(0, 0, -10), false);
            inside = new GameObject("Inside").AddComponent<DestroyOutCamera>();
            outside = new GameObject("Outside").AddComponent<DestroyOutCamera>();
            behind = new GameObject("Behind").AddComponent<DestroyOutCamera>();
        });
        // With a perspective camera, the object off to the side and the one behind the camera are
        // destroyed, while the one ahead is kept.
        outside.transform.position = new Vector3(5, 0, 0);
        behind.transform.position = new Vector3(0, 0, -20);
        Engine.RunFrame();
        Assert.True(inside != null && outside == null && behind == null);
        // In orthographic view, (2, 4.9) lies within the half height of 5 and the half width of
        // 2.8125. It is kept even though it is behind the camera.
        cam.orthographic = true;
        inside.transform.position = new Vector3(2, 4.9f, -20);
        Engine.RunFrame();
        Assert.True(inside != null);
    }

    [Fact]
    public void DestroyParticleWaitsForItsParticles()
    {
        DestroyParticle burst = null, gone = null;
        World.Load(() =>
        {
            ParticleSystem particles = new GameObject("Burst").AddComponent<ParticleSystem>();
            particles.loop = false;
            particles.duration = 1;
            particles.Play();
            burst = particles.gameObject.AddComponent<DestroyParticle>();
            ParticleSystem looping = new GameObject("Smoke").AddComponent<ParticleSystem>();
            looping.Play();
            gone = looping.gameObject.AddComponent<DestroyParticle>();
        });
        // The one-shot system with a 1 s duration is destroyed once it ends. The looping one is
        // destroyed only after it becomes invisible.
        Engine.Run(0.9f);
        Assert.True(burst != null && gone != null);
        gone.SendMessage("OnBecameInvisible");
        Engine.Run(0.2f);
        Assert.True(burst == null && gone == null);
    }
}
