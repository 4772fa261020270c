/*
 * Builds small Unity scenes out of hand-made objects and checks where the game's small components
 * settle after stepped frames and seconds. Most tests create their objects inside a Scene
 * callback, so component fields are set before the components wake, and then step time before
 * asserting. Coroutines passed to Run all start on one shared Runner object. Then bumps the static
 * finished counter as each one ends, and several asserts compare that counter with the number of
 * Run calls made so far.
 */
using System;
using Object = UnityEngine.Object;
using System.Collections;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TMPro;
using GooglePlayGames.BasicApi;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.VFXToolbox;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>The small components, each on the objects a scene would give it, built in a scene of the test's own.</summary>
public class ComponentTests : GameTest
{
    /// <summary>Plays what BattleLoader or an FSM would start on these components.</summary>
    class Runner : MonoBehaviour { }

    /// <summary>
    /// Kept static across tests; Run checks it with Unity's bool test on Object, so a runner that
    /// has been destroyed is replaced by a new one before the coroutine starts.
    /// </summary>
    static Runner runner;
    /// <summary>
    /// Counts routines that have ended, not ones that have started, so waiting too few seconds
    /// shows up as a lower number.
    /// </summary>
    static int finished;

    /// <summary>
    /// xUnit creates a fresh instance for each test, so this clears the count the previous test
    /// left behind.
    /// </summary>
    public ComponentTests() { finished = 0; }

    /// <summary>Builds the objects as a loaded scene holds them: fields set before Awake.</summary>
    static void Scene(Action build)
    {
        Host.RegisterScene("Components", build);
        Load("Components");
    }

    static void Run(IEnumerator routine) { (runner ? runner : runner = Build.Obj("Runner").AddComponent<Runner>()).StartCoroutine(Then(routine)); }
    /// <summary>
    /// Yielding the inner routine nests it, so the counter moves only after that routine and
    /// everything it yields have finished.
    /// </summary>
    static IEnumerator Then(IEnumerator routine) { yield return routine; finished++; }

    /// <summary>A main camera with the sound-effect prefab that buttons and sounds clone.</summary>
    static GameObject SoundCamera()
    {
        // The MainCamera tag makes this Camera.main; the tests later find the played sounds as
        // children under it.
        GameObject cam = Build.Obj("Main Camera", tag: "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<SoundEffect>().se = MainMenuScene.SoundEffectPrefab();
        return cam;
    }

    /// <summary>
    /// Each sound object leaves once its clip is done, so this count drops as time is stepped.
    /// </summary>
    static int Sounds(GameObject cam) { return cam.GetComponentsInChildren<AutoDestroySound>().Length; }

    [Fact]
    public void ScreenFittingFollowsTheScreenShape()
    {
        // 1920 by 1200 gives an aspect of 1.6, between 4:3 and 16:9, so each fitted value below is
        // an in-between one rather than an end value.
        Screen.width = 1920; Screen.height = 1200;
        Camera cam = null, fixedCam = null; GameObject fixedGo = null;
        Transform model = null, modelParent = null, ground = null;
        RectTransform label = null, sizes = null;
        TMP_Text size = null; Text size2 = null;
        Material shared = new Material();
        Scene(() =>
        {
            cam = Build.Obj("Main Camera", tag: "MainCamera").AddComponent<Camera>();
            cam.gameObject.AddComponent<CameraScreenScaler>();
            fixedCam = Build.Obj("UI Camera").AddComponent<Camera>();
            // ScreenFix must hold this camera at 4:3 whatever the screen shape, as the aspect
            // assert later checks.
            fixedCam.gameObject.AddComponent<ScreenFix>().aspectRatio = 4f / 3f;
            fixedGo = Build.Obj("Pinned");
            // The pinned object must end at refPos exactly, (100, 50, 10).
            fixedCam.gameObject.AddComponent<ScreenFixPosition>().gosToFix = new System.Collections.Generic.List<GameObjectsToFix> { new GameObjectsToFix { goToFix = fixedGo, refPos = new Vector3(100, 50, 10) } };
            modelParent = Build.Obj("Model Frame").transform;
            Build.UI("Background", modelParent);
            model = Build.Obj("Model", modelParent).transform;
            model.gameObject.AddComponent<ScaleModel>();
            ground = Build.Obj("Ground").transform;
            // The material is kept in a local so the scroll offset can be read from it afterwards.
            ground.gameObject.AddComponent<MeshRenderer>().sharedMaterial = shared;
            ground.gameObject.AddComponent<BackgroundScroll>().scrollSpeed = 0.5f;
            label = (RectTransform)Build.UI("Label", null).transform;
            label.gameObject.AddComponent<ManualPosition>();
            sizes = (RectTransform)Build.UI("Panel", null).transform;
            sizes.gameObject.AddComponent<ScreenSizes>();
            size = Build.Text("Size", null);
            size.gameObject.AddComponent<ScreenScaler>();
            size2 = Build.UI("Size 2", null).AddComponent<Text>();
            size2.gameObject.AddComponent<TextVariable>();
        });
        // Sixty steps let every fitter run and the scroller move; Time.time is read after this.
        Host.Step(60);

        // 16:10 sits at 0.9 of 16:9, and at 0.6 of the way from 4:3 to 16:9.
        Assert.Equal(162.5f, model.localScale.x, 3);
        Assert.Equal(-260.1f, model.localPosition.y, 3);
        Assert.Equal(321f, modelParent.localPosition.y, 3);
        Assert.Equal("(707.50, 867.50)", ((RectTransform)modelParent.GetChild(0)).sizeDelta.ToString());
        Assert.True(new Vector3(0.348f, 0.348f, 0.19f) == ground.localScale);
        Assert.Equal(417.8f, label.localPosition.y, 3);
        Assert.True(new Vector2(2650, 1639) == sizes.sizeDelta);
        // Traced: 16/9 * 60 / 1.6 is about 66.7, which is 60 scaled by 16:9 over the screen's 1.6.
        Assert.Equal(16f / 9f * 60f / 1.6f, cam.fieldOfView, 3);
        Assert.Equal(4f / 3f, fixedCam.aspect);
        Assert.True(new Vector3(100, 50, 10) == fixedGo.transform.position);
        Assert.Equal("Width: 1920 - Height: 1200", size.text);
        Assert.Equal("1920 > Ancho  1200 > Alto ", size2.text);
        // The scroll wraps into 0..1 on the material every renderer shares: 1 s at 0.5 per second.
        Assert.Equal(Mathf.Repeat(Time.time * 0.5f, 1f), shared.GetTextureOffset("_BaseTex").x, 4);
    }

    [Fact]
    public void EveryStaticTweenEndsOnItsTarget()
    {
        GameObject window = Build.UI("Window", null), extra = Build.UI("Card", null), hack = Build.UI("Hack", null), card = Build.Image("Card", null).gameObject;
        GameObject number = Build.Text("Cooldown", Build.Image("Special", null).transform, "2").gameObject, level = Build.UI("Level Up", null, false), loot = Build.UI("Loot", null), pop = Build.UI("Pop", null);
        Image smooth = Build.Image("Smooth", null), fade = Build.Image("Fade", null), burst = Build.Image("Burst", null);
        TMP_Text counter = Build.Text("Gold", null, "0"), pair = Build.Text("Pair", null), burstText = Build.Text("Label", burst.transform);
        Transform parent = Build.UI("Canvas", null).transform, blocker = Build.UI("Blocker", null, false).transform;
        Build.Children(parent, 3);
        Transform a = parent.GetChild(0), b = parent.GetChild(1), other = parent.GetChild(2);
        // Start states are chosen so the end asserts tell tweens apart: window starts at scale 2
        // and must end at 2, while hack starts at 0.5 and must end at 1.
        window.transform.localScale = new Vector3(2, 2, 1);
        // The CardManager is disabled, so only AppearWindowExtraCard sets moveSpeed, which must
        // end at 3.
        extra.AddComponent<CardManager>().enabled = false;
        hack.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        // LevelUp starts from y 30 on an inactive object and must leave it active at y 65, 35
        // higher.
        level.transform.localPosition = new Vector3(7, 30, 0);
        smooth.color = Color.red; burst.color = Color.green; burstText.color = Color.blue;
        // Fourteen routines start here, one per line, so finished must reach 14 once all of them
        // end within the three seconds stepped.
        Run(StaticFunctions.AppearWindow(window));
        Run(StaticFunctions.AppearPaused(pop));
        Run(StaticFunctions.AppearWindowExtraCard(extra));
        Run(StaticFunctions.AppearWindowAnimHack(hack));
        Run(StaticFunctions.NumberLerp(0.5f, 0, 37, counter));
        Run(StaticFunctions.FlipCard(card));
        // Counting down to 0 must hide the number, write 0, reset its colour to white and return
        // its parent image to scale one.
        Run(StaticFunctions.ReduceNumber(number, number.GetComponent<TMP_Text>(), 0));
        Run(StaticFunctions.LevelUp(level));
        Run(StaticFunctions.AppearLoot(loot));
        Run(StaticFunctions.AppearSmooth(smooth.transform));
        Run(StaticFunctions.SmoothDisappear(fade.transform));
        // Disappear hides burst but must keep its own green and its child's blue, and leave its
        // scale at one.
        Run(StaticFunctions.Disappear(burst.transform));
        // Both cards must end at their parent's centre, local position zero.
        Run(StaticFunctions.PairAnnounceCards(a, b));
        Run(StaticFunctions.PairAnnounce(pair.transform));
        Host.StepSeconds(3f);
        Assert.Equal(14, finished);
        Assert.True(new Vector3(2, 2, 1) == window.transform.localScale && Vector3.one == pop.transform.localScale && 3f == extra.GetComponent<CardManager>().moveSpeed);
        Assert.True(Vector3.one == hack.transform.localScale && Vector3.one == card.transform.localScale && "37" == counter.text);
        Assert.True(!number.activeSelf && "0" == number.GetComponent<TMP_Text>().text && Color.white == number.GetComponent<TMP_Text>().color && Vector3.one == number.transform.parent.localScale);
        Assert.True(level.activeSelf && new Vector3(7, 65, 0) == level.transform.localPosition);
        Assert.True(Vector3.one == loot.transform.localScale && Color.white == smooth.color && !fade.gameObject.activeSelf && fade.color.a == 0f);
        Assert.True(!burst.gameObject.activeSelf && Color.green == burst.color && Color.blue == burstText.color && Vector3.one == burst.transform.localScale);
        Assert.True(Vector3.zero == a.localPosition && Vector3.zero == b.localPosition);
        Assert.True(!pair.gameObject.activeSelf && new Vector3(0, -275, 0) == pair.transform.localPosition && pair.color.a == 0f);

        // SmoothAppear grows from nothing to 1.1 times; the blockers go just before the window.
        Run(StaticFunctions.SmoothAppear(loot.transform, 5f));
        Host.StepSeconds(0.3f);
        Assert.True(Vector3.one * 1.1f == loot.transform.localScale);
        // Traced: the blocker starts outside the canvas; placed before b at index 1, it takes
        // index 1 and pushes b to 2, giving a, blocker, b, other.
        StaticFunctions.BlockClick(blocker.gameObject, b.gameObject);
        Assert.True(blocker.gameObject.activeSelf && blocker.GetSiblingIndex() == 1);
        // Now other is at index 3; the blocker moves to just before it, at index 2, giving a, b,
        // blocker, other.
        StaticFunctions.BlockClick(blocker.gameObject, other.gameObject);
        Assert.Equal(2, blocker.GetSiblingIndex());
        StaticFunctions.BlockClick(blocker.gameObject, b.gameObject);      // from after the window
        Assert.True(blocker.GetSiblingIndex() == 1 && b.GetSiblingIndex() == 2);
        // With index 0, the blocker must end as the canvas's first child.
        StaticFunctions.ForceBlockClick(blocker.gameObject, a.gameObject, 0);
        Assert.Same(blocker, parent.GetChild(0));
    }

    [Fact]
    public void UiMotionPlaysAndSettles()
    {
        GameObject cam = null, prog = null, jitter = null, model = null, pad = null;
        Image focus = null, glow = null, manaImage = null, barBack = null;
        Transform blink = null, arrow = null, textArrow = null, cards = null, target = null, follower = null, shadow = null, announces = null;
        TMP_Text manaText = null; Light halo = null; ButtonAnim button = null; BarManager bar = null;
        Scene(() =>
        {
            cam = SoundCamera();
            Object.Instantiate(DatabasePrefab.Asset);
            focus = Build.Image("Focus", null); focus.gameObject.AddComponent<AppearFocus>();
            prog = Build.UI("Popup", null); prog.AddComponent<ProgressiveAppear>().speed = 5f;
            // NewBlink moves up by moveY from its start, so it swings between y 10 and y 30, as
            // the StepUntil pair checks.
            blink = Build.UI("New", null).transform; blink.localPosition = new Vector3(0, 10, 0); blink.gameObject.AddComponent<NewBlink>().moveY = 20f;
            // ArrowIdle keeps x at 5 and dips from y -300 to -360 and back.
            arrow = Build.UI("Arrow", null).transform; arrow.localPosition = new Vector3(5, -300, 0); arrow.gameObject.AddComponent<ArrowIdle>();
            textArrow = Build.UI("Text Arrow", null).transform; textArrow.gameObject.AddComponent<TextArrowIdle>();
            // initialColor is the colour that Appear must reach later.
            glow = Build.Image("Highlight", null); glow.gameObject.AddComponent<CardHighlight>().initialColor = new Color32(255, 200, 0, 255);
            Transform mana = Build.UI("Mana", null).transform;
            manaText = Build.Text("Cost", mana, "3"); manaText.color = Color.white;
            manaImage = Build.Image("Orb", mana);
            // growScale and noManaColor are the values NoMana must show while its warning lasts.
            ManaManager mm = manaImage.gameObject.AddComponent<ManaManager>(); mm.growScale = new Vector3(1.5f, 1.5f, 1); mm.noManaColor = Color.red;
            halo = Build.Obj("Halo").AddComponent<Light>(); halo.range = 2f;
            HaloAnimation ha = halo.gameObject.AddComponent<HaloAnimation>(); ha.speed = 2f; ha.finalRange = 4f;
            jitter = Build.UI("Jitter", null); jitter.AddComponent<SimpleJitter>();
            pad = Build.Image("Button", null).gameObject; pad.AddComponent<Shadow>();
            button = pad.AddComponent<ButtonAnim>(); button.press = Build.Clip("press"); button.release = Build.Clip("release");
            cards = Build.UI("Cards", null).transform;
            for (int c = 0; c < 2; c++) Build.Image("Face", Build.UI("Card", cards).transform).gameObject.AddComponent<Shadow>().GetComponent<Image>().sprite = Build.Sprite("back");
            cards.gameObject.AddComponent<CardRotations>().speed = 4f;
            target = Build.Obj("Player").transform; target.position = new Vector3(10, 3, 4);
            follower = Build.Obj("Camera Rig").transform; follower.position = new Vector3(0, 7, 0);
            SmoothFollow sf = follower.gameObject.AddComponent<SmoothFollow>(); sf.target = target; sf.xOffset = 1; sf.zOffset = -2;
            shadow = Build.Obj("Shadow").transform; shadow.gameObject.AddComponent<ShadowFollow>().GOtoFollow = target.gameObject;
            model = Build.Obj("Model"); model.AddComponent<Rotate3DModel>();
            announces = Build.UI("Announces", null).transform;
            for (int c = 0; c < 2; c++) { Transform an = Build.UI("Announce", announces).transform; Build.Image("Critical", an); Build.Image("Card", an); an.gameObject.AddComponent<CardAnnounceManager>(); }
            barBack = Build.Image("HP", null); barBack.color = Color.grey;
            // With maxCapacity 100, a change of 30 becomes a fill drop of 0.3.
            bar = Build.Image("Fill", barBack.transform).gameObject.AddComponent<BarManager>();
            bar.maxCapacity = 100; bar.fullColor = Color.green; bar.lowColor = Color.red; bar.damageColor = Color.black; bar.healColor = Color.blue;
        });
        Host.Step();
        // After one frame the appear effects have only started: focus is still nearly clear, the
        // popup is under 0.3 scale and the first announce is under half size.
        Assert.True(focus.color.a < 0.2f && prog.transform.localScale.x < 0.3f && announces.GetChild(0).localScale.x < 0.5f);
        Host.StepSeconds(0.5f);
        // By half a second they settle, with the popup at 1.1 times rather than 1.
        Assert.True(Color.white == focus.color && Vector3.one * 1.1f == prog.transform.localScale);
        Assert.True(Vector3.one == announces.GetChild(1).localScale && Color.white == announces.GetChild(1).GetChild(1).GetComponent<Image>().color);
        // Traced: the range swings up from its start of 2 by PingPong(t * 2, 4), so it stays
        // between 2 and 6.
        Assert.Equal(2f + Mathf.PingPong(Time.time * 2f, 4f), halo.range, 4);
        // ShadowFollow must copy the target's position exactly.
        Assert.True(new Vector3(10, 3, 4) == shadow.position && glow.transform.localScale.x > 1f);
        // Each StepUntil waits for an exact value, so these motions must land on their end points
        // rather than pass them.
        StepUntil(() => blink.localPosition.y == 30f, 40);
        StepUntil(() => blink.localPosition.y == 10f, 40);
        StepUntil(() => arrow.localPosition == new Vector3(5, -360, 0), 40);
        StepUntil(() => arrow.localPosition == new Vector3(5, -300, 0), 40);
        StepUntil(() => textArrow.localPosition == new Vector3(637, 45, 0), 40);
        // The jitter swings the z angle to plus and minus 5 degrees, which read back as 5 and 355.
        StepUntil(() => Mathf.Abs(jitter.transform.localEulerAngles.z - 5f) < 0.01f, 20);
        StepUntil(() => Mathf.Abs(jitter.transform.localEulerAngles.z - 355f) < 0.01f, 20);
        // Stopping must bring the rotation back to none, not freeze it mid-swing.
        jitter.GetComponent<SimpleJitter>().stopJitter = true;
        Host.StepSeconds(0.5f);
        Assert.True(jitter.transform.localRotation == Quaternion.identity);

        // The cards turn edge-on, show two skill faces, turn on and come back to their own face.
        Image face = cards.GetChild(0).GetChild(0).GetComponent<Image>();
        StepUntil(() => face.sprite.name != "back", 120);
        // At the face swap, the other card is at or past edge-on (90 degrees or more) and the
        // shadow has flipped to 8.
        Assert.True(cards.GetChild(1).localEulerAngles.y >= 90f && face.GetComponent<Shadow>().effectDistance.x == 8f);
        Assert.StartsWith("Skill ", cards.GetChild(1).GetChild(0).GetComponent<Image>().sprite.name);
        StepUntil(() => face.sprite.name == "back", 180);
        Assert.Equal(-8f, face.GetComponent<Shadow>().effectDistance.x);
        StepUntil(() => cards.GetChild(0).localRotation == Quaternion.identity, 30);

        // Buttons shrink 5% with a sound while pressed and come back on release; a locked one stays.
        button.PressButton();
        // Pressing plays the press clip through the camera's sound prefab and turns off the shadow
        // along with the 5% shrink.
        Assert.True(Vector3.one * 0.95f == pad.transform.localScale && !pad.GetComponent<Shadow>().enabled && "press" == cam.GetComponentInChildren<AudioSource>().clip.name);
        button.ReleaseButton();
        // Two sound objects are still alive at this point: press and release.
        Assert.True(Vector3.one == pad.transform.localScale && pad.GetComponent<Shadow>().enabled && Sounds(cam) == 2);
        // PressAndRelease runs over time; the button is still shrunk 0.05 s in.
        button.PressAndRelease();
        Host.StepSeconds(0.05f);
        Assert.True(pad.transform.localScale.x < 1f);
        Host.StepSeconds(0.05f);
        // While locked, a press neither shrinks the button nor plays a sound; after a second the
        // earlier sounds have ended too, so the count is zero.
        button.locked = true;
        button.PressButton();
        Host.StepSeconds(1f);
        Assert.True(Vector3.one == pad.transform.localScale && Sounds(cam) == 0);

        // Traced: the target (10, 3, 4) plus xOffset 1 and zOffset -2 gives (11, 7, 2), with y
        // kept at the rig's own 7.
        Assert.True(new Vector3(11, 7, 2) == follower.position);
        Input.SetAxis("Mouse X", 2f);
        // Traced: a Mouse X of 2 during a drag turns the model from 0 to 350 on y, ten degrees the
        // other way.
        model.SendMessage("OnMouseDrag");
        Assert.Equal(350f, model.transform.eulerAngles.y, 2);

        // Mana missing: the orb grows and its cost turns red, then both come back.
        finished = 0;
        // Traced: at 0.2 s the warning holds (red text, 1.5 scale); by 0.45 s both are restored
        // and the routine has ended.
        Run(manaImage.GetComponent<ManaManager>().NoMana(0.2f));
        Host.StepSeconds(0.2f);
        Assert.True(Color.red == manaText.color && new Vector3(1.5f, 1.5f, 1) == manaImage.transform.localScale);
        Host.StepSeconds(0.25f);
        Assert.True(finished == 1 && Color.white == manaText.color && Vector3.one == manaImage.transform.localScale);

        // The highlight fades in to its colour; once selected it grows, fades and goes.
        CardHighlight highlight = glow.GetComponent<CardHighlight>();
        // Started by method name with the duration as its one argument.
        highlight.StartCoroutine("Appear", 0.2f);
        Host.StepSeconds(0.25f);
        Assert.True(new Color32(255, 200, 0, 255) == glow.color);
        highlight.StartCoroutine("Selected", 0.2f);
        Host.Step();
        highlight.StartCoroutine("Appear", 0.2f);                            // a new play stops the selection
        Host.StepSeconds(0.25f);
        Assert.True(glow.gameObject.activeSelf && new Color32(255, 200, 0, 255) == glow.color);
        highlight.StartCoroutine("Selected", 0.2f);
        Host.StepSeconds(0.25f);
        // Selected ends with the object hidden and its scale back at one.
        Assert.True(!glow.gameObject.activeSelf && Vector3.one == glow.transform.localScale);

        // Announcements fade out one by one; the last one closes their panel.
        Run(announces.GetChild(0).GetComponent<CardAnnounceManager>().CardAnnounced(0.1f));
        Host.StepSeconds(0.15f);
        Assert.True(!announces.GetChild(0).gameObject.activeSelf && announces.gameObject.activeSelf);
        Run(announces.GetChild(1).GetComponent<CardAnnounceManager>().CardAnnounced(0.1f));
        Host.StepSeconds(0.15f);
        Assert.False(announces.gameObject.activeSelf);

        // HP bar: damage, a sliver kept visible, a heal clamped to full; the background flashes and returns.
        Image fill = bar.GetComponent<Image>();
        // Positive amounts lower the fill: 30 of 100 takes it from 1 to 0.7, tinted Lerp(red,
        // green, 0.7).
        Run(bar.ApplyBarChange(30, 0.2f));
        // Passing true darkens the background, with red and blue near 0, for 0.1 s before it
        // returns to grey.
        Run(bar.BarColorReaction(true, 0.1f));
        Host.StepSeconds(0.1f);
        Assert.True(barBack.color.r < 0.1f && barBack.color.b < 0.1f);
        Host.StepSeconds(0.15f);
        Assert.True(0.7f == fill.fillAmount && Color.Lerp(Color.red, Color.green, 0.7f) == fill.color && Color.grey == barBack.color);
        // Traced: 0.7 minus 0.65 would leave 0.05, but the bar must show 0.07 instead.
        Run(bar.ApplyBarChange(65, 0.2f));
        Host.StepSeconds(0.25f);
        Assert.Equal(0.07f, fill.fillAmount, 5);
        // A negative 200 would push past full; the fill must stop at 1, and passing false flashes
        // the background blue.
        Run(bar.ApplyBarChange(-200, 0.2f));
        Run(bar.BarColorReaction(false, 0.1f));
        Host.StepSeconds(0.1f);
        Assert.True(barBack.color.r < 0.1f && barBack.color.b > 0.9f);
        Host.StepSeconds(0.15f);
        Assert.True(1f == fill.fillAmount && Color.grey == barBack.color && finished == 8);
        // Traced: 1 - 0.5 - 0.2 = 0.3; the second change starts one frame into the first, and both
        // must end, taking finished from 8 to 10.
        Run(bar.ApplyBarChange(50, 0.2f));                                  // two changes close together both end
        Host.Step();
        Run(bar.ApplyBarChange(20, 0.2f));
        Host.StepSeconds(0.3f);
        Assert.True(0.3f == fill.fillAmount && finished == 10);
    }

    [Fact]
    public void SoundsPlayUnderTheCameraAndGoWhenDoneAsParticlesDo()
    {
        GameObject cam = null, sparks = null, still = null; CustomSoundPlay coin = null; NumbersSound numbers = null;
        Scene(() =>
        {
            cam = SoundCamera();
            // auto makes the chest sound play when the scene loads, so one playing source exists
            // before any call.
            CustomSoundPlay chest = Build.Obj("Chest").AddComponent<CustomSoundPlay>(); chest.auto = true; chest.sound = Build.Clip("open", 0.5f);
            coin = Build.Obj("Coin").AddComponent<CustomSoundPlay>(); coin.sound = Build.Clip("coin", 1f); coin.randomPitch = true; coin.low = 0.8f; coin.high = 1.2f;
            numbers = Build.Obj("Damage Numbers").AddComponent<NumbersSound>(); numbers.healSound = Build.Clip("heal", 2f);
            // Sparks has a 0.5 s particle system and must be destroyed once it is done; still has
            // no ParticleSystem and must survive.
            sparks = Build.Obj("Sparks"); sparks.AddComponent<ParticleSystem>().duration = 0.5f; sparks.AddComponent<ParticleAutodestroy>();
            still = Build.Obj("No Particles"); still.AddComponent<ParticleAutodestroy>();
        });
        Assert.True(Assert.Single(cam.GetComponentsInChildren<AudioSource>()).isPlaying);
        coin.PlaySound();
        numbers.PlayHealDoT();
        AudioSource[] sources = cam.GetComponentsInChildren<AudioSource>();
        // Sources appear under the camera in the order they were played: open, coin, heal.
        Assert.Equal(new[] { "open", "coin", "heal" }, Array.ConvertAll(sources, a => a.clip.name));
        Assert.True(Array.TrueForAll(sources, a => a.isPlaying) && sources[1].pitch >= 0.8f && sources[1].pitch <= 1.2f);
        // Traced: the clips were built with 0.5, 1 and 2; at 0.6 s open and the sparks are gone,
        // at 1.3 s coin is gone too, and at 2.1 s heal is gone, while the object without particles
        // stays.
        Host.StepSeconds(0.6f);
        Assert.True(Sounds(cam) == 2 && !sparks && still);
        Host.StepSeconds(0.7f);
        Assert.True(Sounds(cam) == 1 && sources[2]);
        Host.StepSeconds(0.8f);
        Assert.True(Sounds(cam) == 0 && still);
    }

    [Fact]
    public void UiHelpersFillSizeFindAndClose()
    {
        GameObject cam = null, nav = null, window = null, option = null, menu = null, box = null, wide = null, trigger = null;
        GameDatabase dB = null; TMP_InputField field = null; Image fill = null; RectTransform limit = null;
        VariableInitializer vars = null;
        Scene(() =>
        {
            cam = Build.Obj("Main Camera", tag: "MainCamera");
            dB = Build.Obj("Database", tag: "Database").AddComponent<GameDatabase>();
            // Each tag gets one object of the same name, so the names the initializer finds can be
            // checked.
            foreach (string t in new[] { "UIRoot", "Player", "BlackScreen", "FieldButtons", "UseMenuItem", "DescriptionMenuItem" }) Build.Obj(t, tag: t);
            fill = Build.Image("Bar", null); fill.gameObject.AddComponent<BarScript>();
            nav = Build.UI("Navigation", null); Build.Children(nav.transform, 2); nav.AddComponent<EnableChilds>();
            limit = (RectTransform)Build.UI("Message Text", null).transform; limit.sizeDelta = new Vector2(300, 80);
            window = Build.UI("Window", null); window.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 200);
            window.AddComponent<ClampWidthWindow>().target = limit.gameObject;
            field = Build.UI("Name Field", null).AddComponent<TMP_InputField>(); field.gameObject.AddComponent<InputFieldManager>().caretWidth = 3;
            menu = Build.UI("Menu", null); Build.Children(menu.transform, 2);
            option = Build.UI("Items", menu.transform); option.AddComponent<Text>().text = "Items"; option.AddComponent<MenuOptionSelected>();
            vars = menu.AddComponent<VariableInitializer>();
            // Only these six lookups are switched on for the initializer.
            vars.Database = vars.UIRoot = vars.Player = vars.Menu = vars.BlackScreen = vars.FieldButtons = true;
            box = Message("Speech", new Vector3(100, 50, 0), "Guide", "Hello there, traveller");
            wide = Message("Shout", new Vector3(150, 0, 0), "The Ancient Dragon Lord", "Hi");
            trigger = Build.Obj("Door"); trigger.AddComponent<BoxCollider>().isTrigger = true; trigger.AddComponent<ActionButtonTrigger>();
        });
        fill.GetComponent<BarScript>().LoadBar(25, 100);
        // Traced: LoadBar(25, 100) gives 25 / 100 = 0.25.
        Assert.True(0.25f == fill.fillAmount && dB.gameObject == vars.goDatabase);
        Assert.Equal(new[] { "UIRoot", "Player", "BlackScreen", "FieldButtons" }, new[] { vars.goUIRoot.name, vars.goPlayer.name, vars.goBlackScreen.name, vars.goFieldButtons.name });
        // goMenu must hold Menu itself followed by its descendants in order, with Items last
        // because it was added last.
        Assert.Equal(new[] { "Menu", "Child 0", "Child 1", "Items" }, Array.ConvertAll(vars.goMenu, g => g.name));
        Host.Step();
        // The message box fits its text, starts small near the speaker's point and grows into place.
        RectTransform r = box.GetComponent<RectTransform>();
        // Traced: the message has 22 characters, more than the speaker's 5, and 22 * 18 gives a
        // width of 396; the height is 36 * 1.2.
        Assert.True(new Vector2(22 * 18, 36 * 1.2f) == r.sizeDelta && r.localPosition.x < -350f && r.localScale.x < 0.2f);
        // EnableChilds keeps the children off until childsEnabled is set.
        Assert.True(!nav.transform.GetChild(0).gameObject.activeSelf && !nav.transform.GetChild(1).gameObject.activeSelf);
        nav.GetComponent<EnableChilds>().childsEnabled = true;
        Host.Step();
        // ClampWidthWindow cut the window from 500 to the target's 300 and kept its height of 200.
        Assert.True(nav.transform.GetChild(1).gameObject.activeSelf && new Vector2(300, 200) == window.GetComponent<RectTransform>().sizeDelta && 3 == field.caretWidth);
        // Items is Menu's third child, at index 2, and that index is the menuIndex written along
        // with clicked.
        option.GetComponent<MenuOptionSelected>().RefreshMobile();
        Assert.True(dB.clicked && dB.menuIndex == 2);
        // ExitItem must remove the objects tagged UseMenuItem and DescriptionMenuItem; they are
        // gone one step later.
        cam.AddComponent<ExitItemSelection>().ExitItem();
        Host.Step();
        Assert.True(GameObject.FindWithTag("UseMenuItem") == null && GameObject.FindWithTag("DescriptionMenuItem") == null);
        Assert.True(Build.UI("Swipe Area", null).AddComponent<NonDrawingGraphic>().raycastTarget);
        int logs = Debug.logged.Count;
        // Only the Player-tagged collider logs; the camera's collider adds nothing, so exactly one
        // new IN appears.
        trigger.SendMessage("OnTriggerStay", GameObject.FindWithTag("Player").AddComponent<BoxCollider>());
        trigger.SendMessage("OnTriggerStay", cam.AddComponent<BoxCollider>());
        Assert.Equal("IN", Assert.Single(Debug.logged.GetRange(logs, Debug.logged.Count - logs)));

        Host.StepSeconds(0.25f);
        // After 0.25 s the box is at its own position and back at the prefab's half scale.
        Assert.True(new Vector3(100, 50, 0) == r.localPosition && Vector3.one * 0.5f == r.localScale);
        // A wider speaker name sets the width; a box past the safe zone is moved back inside it.
        Assert.True(new Vector2(23 * 18, 36 * 1.2f) == wide.GetComponent<RectTransform>().sizeDelta && 136f == wide.transform.localPosition.x);
        // deleteBox shrinks the box: after three frames it is below 0.4 scale but still alive, and
        // 0.2 s later it is destroyed.
        box.GetComponent<AutosizeMessageWindow>().deleteBox = true;
        Host.Step(3);
        Assert.True(r.localScale.x < 0.4f && box);
        Host.StepSeconds(0.2f);
        Assert.False(box);
    }

    /// <summary>A speaker message prefab at half scale: children Message and Speaker.</summary>
    static GameObject Message(string name, Vector3 position, string speaker, string message)
    {
        GameObject go = Build.UI(name, null);
        go.tag = "SpeakerMessage";
        go.transform.localPosition = position;
        go.transform.localScale = Vector3.one * 0.5f;
        Build.Text("Message", go.transform, message);
        Build.Text("Speaker", go.transform, speaker);
        // NPCscreenPoint is where the box starts before growing into place, far to the left of and
        // below its own position.
        go.AddComponent<AutosizeMessageWindow>().NPCscreenPoint = new Vector3(-400, -200, 0);
        return go;
    }

    [Fact]
    public void OutsideLibraryFilesWorkAsTheirLibrariesUseThem()
    {
        Transform pad = Build.UI("Joystick", null).transform;
        Build.UI("Base", pad);
        GameObject knob = Build.UI("Knob", pad);
        // Eight arrow children follow Base and Knob, so arrow i is child i + 2, which the lit
        // check relies on.
        Build.Children(pad, 8, "Arrow");
        CustomJoystick stick = knob.AddComponent<CustomJoystick>();
        stick.transform.position = new Vector3(200, 100, 0);
        // Drag offsets are divided by MovementRange 100 to give the axis values.
        stick.MovementRange = 100; stick.movMax = 50; stick.movMin = 20;
        Rigidbody wheel = Build.Obj("Wheel").AddComponent<Rigidbody>();
        Renderer blur = Build.Obj("Blur").AddComponent<MeshRenderer>();
        ExampleWheelController wc = wheel.gameObject.AddComponent<ExampleWheelController>();
        wc.acceleration = 50f; wc.motionVectorRenderer = blur;
        Build.Obj("Bench").AddComponent<Benchmark03>().NumberOfNPC = 2;
        Benchmark03 bench = Build.Obj("Bench 2").AddComponent<Benchmark03>();
        bench.NumberOfNPC = 1; bench.SpawnType = 1; bench.TheFont = new Font();
        // UpArrow is held for 30 steps so the wheel controller builds up spin before the asserts
        // near the end.
        Input.PressKey(KeyCode.UpArrow);
        Host.Step(30);
        Input.ReleaseKey(KeyCode.UpArrow);

        // Dragging right lights arrow 4 and feeds the axes; up-right past the range clamps on the diagonal.
        Func<int, bool> lit = d => { for (int i = 0; i < 8; i++) if (pad.GetChild(i + 2).gameObject.activeSelf != (i == d)) return false; return true; };
        // Traced: (280, 105) minus the start (200, 100) is (80, 5), giving axes of 0.8 and 0.05
        // and direction 4.
        stick.OnDrag(new PointerEventData { position = new Vector2(280, 105) });
        Assert.True(stick.direction == 4 && lit(4));
        Assert.Equal(new[] { 0.8f, 0.05f }, new[] { CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical") });
        // Traced: an offset of (200, 200) exceeds the range; the knob stops 100 along each axis at
        // (300, 200), with vertical at 1 and direction 7.
        stick.OnDrag(new PointerEventData { position = new Vector2(400, 300) });
        Assert.True(stick.direction == 7 && lit(7) && new Vector3(300, 200, 0) == stick.transform.position && CrossPlatformInputManager.GetAxis("Vertical") == 1f);
        // Release sets direction to -1, turns every arrow off and zeroes the axes.
        stick.OnPointerUp(new PointerEventData());
        Assert.True(stick.direction == -1 && lit(-1) && CrossPlatformInputManager.GetAxis("Horizontal") == 0f);
        // Disabling the knob removes its axes from CrossPlatformInputManager.
        stick.gameObject.SetActive(false);
        Assert.False(CrossPlatformInputManager.AxisExists("Horizontal"));

        // The PlayMaker action mixes the named animation on the given sub-tree and finishes.
        GameObject rig = Build.Obj("Rig");
        Transform shoulder = Build.Obj("left_shoulder", Build.Obj("upper_body", rig.transform).transform).transform;
        rig.AddComponent<Animation>().AddClip(new AnimationClip(), "wave");
        AddMixingTransform action = new AddMixingTransform { Fsm = rig.AddComponent<PlayMakerFSM>().Fsm };
        // Reset runs first so the action's fields start from their defaults before the test sets
        // them.
        action.Reset();
        action.animationName = "wave"; action.transform = "upper_body/left_shoulder";
        // OnEnter finds upper_body/left_shoulder under the rig, adds it to wave's mixing
        // transforms and finishes within the same call.
        action.OnEnter();
        Assert.True(action.Finished && rig.GetComponent<Animation>()["wave"].mixingTransforms.Contains(shoulder));

        MaterialFactory factory = new MaterialFactory();
        // Get makes one material per shader name, named after it and marked DontSave; a second Get
        // returns the same material.
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.True(bloom.name == "PostFX - Bloom" && bloom.hideFlags == HideFlags.DontSave && factory.Get("Hidden/Post FX/Bloom") == bloom);
        // Dispose destroys the cached material; after a step the old one reads as destroyed, while
        // Get builds a new one.
        factory.Dispose();
        Host.Step();
        Assert.True(!bloom && factory.Get("Hidden/Post FX/Bloom"));

        // The first bench, with two NPCs, must give two TextMeshPro labels at size 96; the second,
        // with SpawnType 1 and a font, gives one TextMesh drawn with that font's material.
        Assert.Equal(new[] { "@", "@" }, Array.ConvertAll(Object.FindObjectsOfType<TextMeshPro>(), t => t.fontSize == 96f ? t.text : ""));
        TextMesh mesh = Object.FindObjectOfType<TextMesh>();
        Assert.True(mesh.text == "@" && mesh.GetComponent<Renderer>().sharedMaterial == mesh.font.material);
        // Holding UpArrow with acceleration 50 must spin the wheel past -25 on x, under a cap of
        // 100.
        Assert.True(wheel.maxAngularVelocity == 100f && wheel.angularVelocity.x < -25f);
        Assert.Equal(0.25f, blur.material.GetFloat(Shader.PropertyToID("_MotionAmount")));
        // The constructor takes the maximum first, then the minimum.
        FloatSliderAttribute slider = new FloatSliderAttribute(5f, 1f);
        Assert.True(slider.m_ValueMin == 1f && slider.m_ValueMax == 5f);
        // A stale success still counts as success; a timeout does not.
        Assert.True(CommonTypesUtil.StatusIsSuccess(ResponseStatus.SuccessWithStale));
        Assert.False(CommonTypesUtil.StatusIsSuccess(ResponseStatus.Timeout));
    }
}
