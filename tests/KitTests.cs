/*
 * Exercises reusable components one at a time. Each test builds a scene through World.Load, whose
 * callback runs before the first frame, so fields set inside it are in place when that frame runs.
 * Tests then advance frames or seconds with Engine and check the objects, PlayerPrefs keys and
 * time scale that the components leave behind.
 */
using System;
using System.Linq;
using DRADELIX;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class KitTests
{
    [Fact]
    public void SingletonKeepsTheFirstAndAPersistentOneSurvivesALoad()
    {
        // The copy is added after the first, so the singleton keeps the first and destroys the
        // copy. A destroyed object compares equal to null.
        GameManager first = null, copy = null;
        World.Load(() =>
        {
            first = new GameObject("First").AddComponent<GameManager>();
            first.isPersistentObject = true;
            copy = new GameObject("Copy").AddComponent<GameManager>();
        });
        Assert.Same(first, GameManager.Instance);
        Assert.True(copy.gameObject == null);

        // Loading another scene replaces the scene's objects. The first manager was marked
        // persistent, so it stays and remains the instance.
        Engine.RegisterScene("Next", () => new GameObject("Other"));
        SceneManager.LoadScene("Next");
        Engine.RunFrame();
        Assert.NotNull(GameObject.Find("Other"));
        Assert.True(first != null);
        Assert.Same(first, GameManager.Instance);
    }

    [Fact]
    public void AudioControllerLoadsSavedStateAndSavesChanges()
    {
        AudioMixer mixer = new AudioMixer("BG", "FX");
        AudioController audio = null;
        World.Load(() =>
        {
            // The saved music state of -1 is read at start: the background group goes to -80 and
            // music reports off.
            PlayerPrefs.SetInt("AUDIO_MUSIC_STATE", -1);
            audio = new GameObject("Audio").AddComponent<AudioController>();
            audio.audioMixer = mixer;
        });
        float bg, fx;
        mixer.GetFloat("BG", out bg);
        mixer.GetFloat("FX", out fx);
        Assert.Equal(-80, bg);
        Assert.Equal(1, fx);
        Assert.False(audio.IsMusicPlay());

        // A one-shot sound gets its own source object, which is gone after a little over one
        // second.
        audio.PlaySoundByNewObj(new AudioClip(), 1);
        Assert.Single(Resources.FindObjectsOfTypeAll<AudioSource>());
        Engine.Run(1.1f);
        Assert.Empty(Resources.FindObjectsOfTypeAll<AudioSource>());

        // Turning sound off mutes the effects group at -80 and saves -1. It also stops new
        // one-shot sources from being made.
        audio.SetSoundState(false);
        mixer.GetFloat("FX", out fx);
        Assert.Equal(-80, fx);
        Assert.Equal(-1, PlayerPrefs.GetInt("AUDIO_SOUND_STATE"));
        audio.PlaySoundByNewObj(new AudioClip(), 1);
        Assert.Empty(Resources.FindObjectsOfTypeAll<AudioSource>());

        // Turning all audio on saves 1 and reports both music and sound as playing.
        audio.SetAudioState(true);
        Assert.True(audio.IsMusicPlay() && audio.IsSoundPlay());
        Assert.Equal(1, PlayerPrefs.GetInt("AUDIO_MUSIC_STATE"));
    }

    [Fact]
    public void KitDataManagerKeepsCoinsUnlocksAndHighScore()
    {
        DRADELIX.DataManager data = null;
        World.Load(() =>
        {
            data = new GameObject("Data").AddComponent<DRADELIX.DataManager>();
            data.intiCoinCount = 50;
            data.initUnlockCharacter = 1;
        });
        // Coins start at 50 and become 60. Taking 100 fails and leaves the count, while taking 30
        // leaves 30, which is saved.
        data.AddCoin(10);
        Assert.False(data.ReduceCoin(100));
        Assert.True(data.ReduceCoin(30));
        Assert.Equal(30, data.coinCount);
        Assert.Equal(30, PlayerPrefs.GetInt("KEY_COIN_COUNT"));

        // Character 1 is unlocked from the initial field, and saving character 2 unlocks it as
        // well.
        Assert.True(data.IsUnlockCharacter(1));
        Assert.False(data.IsUnlockCharacter(2));
        data.SaveUnlockCharacter(2);
        Assert.True(data.IsUnlockCharacter(2));
        // Setting these fields writes their PlayerPrefs keys right away.
        data.characterIndex = 2;
        data.unlockLevel = 4;
        Assert.Equal(2, PlayerPrefs.GetInt("KEY_USE_CHARACTER_INDEX"));
        Assert.Equal(4, PlayerPrefs.GetInt("KEY_UNLOCK_LEVEL"));

        // A high score is saved only when it is strictly higher: the first 10 is kept, while a
        // repeat 10 or a lower 5 is refused.
        Assert.True(data.SaveHightScore(10));
        Assert.False(data.SaveHightScore(10));
        Assert.False(data.SaveHightScore(5));
        Assert.Equal(10, data.GetHightScore());
    }

    [Fact]
    public void GameManagerStatesSetTheTimeScale()
    {
        GameManager game = null;
        World.Load(() => game = new GameObject("Game").AddComponent<GameManager>());
        // Pause and over freeze time at scale 0, while play and menu restore 1. Over also records
        // its state.
        game.OnGameStatePause();
        Assert.Equal(0, Time.timeScale);
        game.OnGameStatePlay();
        Assert.Equal(1, Time.timeScale);
        game.OnGameStateOver();
        Assert.Equal(GameManager.GameState.Over, game.gameState);
        Assert.Equal(0, Time.timeScale);
        game.OnGameStateMenu();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SceneControllerLoadsTheStartSceneAfterItsWait()
    {
        SceneController scenes = null;
        World.Load(() =>
        {
            scenes = new GameObject("Scenes").AddComponent<SceneController>();
            scenes.isPersistentObject = true;
            scenes.startSceneName = "Menu";
        });
        Engine.RegisterScene("Menu", () => new GameObject("MenuObject"));
        Engine.RegisterScene("Loading", () => new GameObject("LoadingObject"));
        // The start scene loads after about one second: the scene is still Test at 0.9 s and is
        // Menu by 1.1 s.
        Engine.Run(0.9f);
        Assert.Equal("Test", scenes.GetCurrentSceneName());
        Engine.Run(0.2f);
        Assert.Equal("Menu", scenes.GetCurrentSceneName());

        GameObject before = GameObject.Find("MenuObject");
        // Reloading the current scene destroys the old scene object and builds a new one.
        scenes.GotoCurrentScene();
        Engine.RunFrame();
        Assert.True(before == null);
        Assert.NotNull(GameObject.Find("MenuObject"));

        scenes.GotoScene("Test");
        Engine.RunFrame();
        Assert.Equal("Test", scenes.GetCurrentSceneName());
    }

    [Fact]
    public void SceneControllerGoesThroughTheLoadingScene()
    {
        SceneController scenes = null;
        World.Load(() =>
        {
            scenes = new GameObject("Scenes").AddComponent<SceneController>();
            scenes.isPersistentObject = true;
            scenes.startSceneName = string.Empty;
        });
        Engine.RegisterScene("Loading", () => new GameObject("LoadingObject"));
        Engine.RegisterScene("Level", () => new GameObject("LevelObject"));
        // The target is reached through the Loading scene, which shows for about a second first.
        scenes.GotoSceneLoading("Level");
        Engine.RunFrame();
        Assert.Equal("Loading", scenes.GetCurrentSceneName());
        Engine.Run(1.1f);
        Assert.Equal("Level", scenes.GetCurrentSceneName());

        // The clearing variant takes the same route through Loading and raises no engine errors.
        scenes.GotoClearLoadingScene("Test");
        Engine.RunFrame();
        Assert.Equal("Loading", scenes.GetCurrentSceneName());
        Engine.Run(1.1f);
        Assert.Equal("Test", scenes.GetCurrentSceneName());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TimeDownCountsOnFromTheSavedClaim()
    {
        TimeDown timeDown = null;
        World.Load(() =>
        {
            // The last claim is stored as a DateTime binary value 1000 s in the past, so with a
            // 3600 s wait about 2600 s remain.
            PlayerPrefs.SetString("KEY_LAST_TIME", DateTime.Now.AddSeconds(-1000).ToBinary().ToString());
            timeDown = new GameObject("TimeDown").AddComponent<TimeDown>();
            timeDown.allTime = 3600;
            timeDown.awardButton = new GameObject("Award").AddComponent<Button>();
            timeDown.timeText = new GameObject("Text").AddComponent<Text>();
            timeDown.timeImage = new GameObject("Fill").AddComponent<Image>();
        });
        Assert.InRange(timeDown.downTimeValue, 2599, 2600);
        // After 2.1 s the value is 2597 or 2598, shown as hours, minutes and seconds, so 2597 s
        // reads 00:43:17. The fill is the remaining time over the full wait.
        Engine.Run(2.1f);
        Assert.InRange(timeDown.downTimeValue, 2597, 2598);
        Assert.False(timeDown.awardButton.interactable);
        Assert.StartsWith("00:43:1", timeDown.timeText.text);
        Assert.Equal(timeDown.downTimeValue / 3600f, timeDown.timeImage.fillAmount, 3);

        // Running out the last second enables the button. Claiming resets the count to the full
        // 3600, disables the button and saves the current time.
        timeDown.downTimeValue = 1;
        Engine.Run(1.1f);
        Assert.True(timeDown.awardButton.interactable);
        timeDown.OnGetAwardClick();
        Assert.Equal(3600, timeDown.downTimeValue);
        Assert.False(timeDown.awardButton.interactable);
        Assert.InRange((DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("KEY_LAST_TIME")))).TotalSeconds, 0, 1);
    }

    [Fact]
    public void TimeDownWithNoSavedClaimIsReady()
    {
        TimeDown timeDown = null;
        World.Load(() =>
        {
            timeDown = new GameObject("TimeDown").AddComponent<TimeDown>();
            timeDown.allTime = 60;
            timeDown.awardButton = new GameObject("Award").AddComponent<Button>();
        });
        // With no saved claim, the count is 0 and the award is ready at once.
        Assert.Equal(0, timeDown.downTimeValue);
        Assert.True(timeDown.awardButton.interactable);
    }

    [Fact]
    public void PanelsSwitchShowAndAnimate()
    {
        SwitchPanel switchPanel = null;
        GameObject shown = null;
        World.Load(() =>
        {
            shown = new GameObject("Shown");
            shown.SetActive(false);
            switchPanel = new GameObject("Switch").AddComponent<SwitchPanel>();
            switchPanel.hidePanel = new GameObject("Hidden");
            switchPanel.delayHideTime = 0.5f;
        });
        // The new panel shows at once, and the old one hides only after the 0.5 s delay.
        switchPanel.OnSwitchPanel(shown);
        Assert.True(shown.activeSelf && switchPanel.hidePanel.activeSelf);
        Engine.Run(0.6f);
        Assert.False(switchPanel.hidePanel.activeSelf);

        // The black panel's hide and show turn its own object off and on.
        BlackPanel black = switchPanel.gameObject.AddComponent<BlackPanel>();
        black.OnHideBlackPanel();
        Assert.False(switchPanel.gameObject.activeSelf);
        black.OnShowBlackPanel();
        Assert.True(switchPanel.gameObject.activeSelf);

        PanelAnim anim = shown.AddComponent<PanelAnim>();
        anim.animator = shown.AddComponent<Animator>();
        // Playing an animation by name makes it the current state on layer 0.
        anim.OnPlayAnim("Open");
        Assert.True(anim.animator.GetCurrentAnimatorStateInfo(0).IsName("Open"));
    }

    [Fact]
    public void FarmsAnimShowsOneFrameAtATimeInTurn()
    {
        FarmsAnim anim = null;
        World.Load(() =>
        {
            anim = new GameObject("Anim").AddComponent<FarmsAnim>();
            anim.frames = new[] { new GameObject("F0"), new GameObject("F1"), new GameObject("F2") };
            anim.animTime = 0.5f;
        });
        // Lists the names of the active frames, so exactly one name should appear at a time.
        Func<string> shown = () => string.Join(",", anim.frames.Where(f => f.activeSelf).Select(f => f.name));
        Assert.Equal("F0", shown());
        // Frames turn every 0.5 s and wrap. At 0.6 s the index is 1, and at 1.6 s it is 3 mod 3 =
        // 0.
        Engine.Run(0.6f);
        Assert.Equal("F1", shown());
        Engine.Run(1);
        Assert.Equal("F0", shown());
    }

    [Fact]
    public void DestroyBySecondRemovesItsObjectAfterTheTime()
    {
        DestroyBySecond destroy = null;
        World.Load(() => destroy = new GameObject("Shot").AddComponent<DestroyBySecond>());
        // With no time set, the object lives about two seconds: it is present at 1.9 s and gone by
        // 2.1 s.
        Engine.Run(1.9f);
        Assert.NotNull(GameObject.Find("Shot"));
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("Shot"));
        Assert.True(destroy == null);
    }
}
